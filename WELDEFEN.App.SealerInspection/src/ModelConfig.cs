/*
 * Holds the settings of one inspected model. It is edited in a property grid through its Category
 * and DisplayName attributes, and stored as JSON except for the members marked JsonSkip. The
 * model's data lives in a folder named after the model under Global.GetModelDataPath(), with
 * Camera1 and Camera2 image folders, timing.json and model.png. Several setters act on that
 * folder: ModelName renames it, SampleDirectory copies a sample tree into it, and
 * SampleModelImageFile writes model.png. ReloadModelData and ReloadModelImageFile refresh the
 * skipped members from disk, and Init runs both with error dialogs. Problems are mostly reported
 * through dialogs rather than thrown.
 */
using WELDEFEN.UIControls;
using LotusAPI;
using LotusAPI.Controls.Editors;
using LotusAPI.MV;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Image = LotusAPI.MV.Image;

namespace WELDEFEN.App.SealerInspection
{
    [JsonSerializable]
    public class ModelConfig
    {
        /// <summary>
        /// This is the ROI count, or 0 when ROIs is null. InspectionResult uses it as the total
        /// count and skips saving when it is 0.
        /// </summary>
        [Category("ModelConfig"), DisplayName("Inspect count"), Description("")]
        [JsonSkip]
        public int ROICount
        {
            get
            {
                if (ROIs != null)
                {
                    return ROIs.Count();
                }
                return 0;
            }
        }

        /// <summary>
        /// This counts every file listed in the Camera1 folder, whatever its extension.
        /// </summary>
        [Category("ModelConfig"), DisplayName("Detector config count"), Description("")]
        [Browsable(false)]
        [JsonSkip]
        public int SampleCount
        {
            get
            {
                if (SampleImageFiles1 != null)
                {
                    return SampleImageFiles1.Length;
                }
                return 0;
            }
        }

        /// <summary>
        /// 모델 리스트
        /// </summary>
        [Browsable(false)]
        public List<ROIConfig> ROIs { get; set; } = new List<ROIConfig>();


        /// <summary>
        /// An empty name marks a model whose name has never been set. The ModelName setter uses
        /// this to tell a first assignment from a rename.
        /// </summary>
        private string _modelName = "";

        /// <summary>
        /// 모델 이름
        /// </summary>
        [Category("ModelConfig"), DisplayName("Model name"), Description("")]
        public string ModelName
        {
            get { return _modelName; }
            set
            {
                // The comparison is ordinal and case-sensitive. A match anywhere in Global.Models
                // rejects the value with a message and leaves the name unchanged.
                var exists = Global.Models.Find(x => x.ModelName == value);
                if (exists != null)
                {
                    DialogUtils.ShowErrMsg("이미 존재하는 모델명 입니다. (" + value + ")");
                    return;
                }

                // A first assignment only sets the name and loads data from the folder of that
                // name, without asking the user or moving anything.
                if (_modelName == "")
                {
                    _modelName = value;
                    this.ReloadModelData();
                }
                else
                {
                    if (!DialogUtils.AskForConfirmation("모델 이름을 변경 하시겠습니까?")) return;

                    // The old name and path must be captured before _modelName changes, because
                    // ModelDataDirectory depends on it.
                    string old_name = _modelName;
                    string old_dir = Global.GetModelDataPath() + "/" + ModelName;
                    _modelName = value;
                    //모델 이름 변경
                    if (!Directory.Exists(old_dir))
                    {
                        //모델 데이타가 없음
                        this.ReloadModelData();
                        return;
                    }

                    //모델 데이타 디렉토리 변경
                    string new_dir = Global.GetModelDataPath() + "/" + value;
                    // If the user declines the overwrite, the rename is cancelled and the old name
                    // kept with its data folder.
                    if (Directory.Exists(new_dir))
                    {
                        //기존 모델 데이타 있음 -> 예 누를 경우 대체함
                        if (DialogUtils.AskForConfirmation("디렉토리가 비어 있지 않습니다 ('" + new_dir + "'). 덮어 쓰시겠습니까 ???"))
                        {
                            Logger.Debug("Deleting directory '" + new_dir + "'...");
                            // The existing target is removed first because Directory.Move fails
                            // when the destination already exists.
                            Directory.Delete(new_dir, true);
                        }                        
                        else
                        {
                            _modelName = old_name;
                            return;
                        }
                    }
                    {
                        //디렉토리 이름 변경
                        Logger.Debug("Moving directory '" + old_dir + "'->'" + new_dir + "'...");
                        Directory.Move(old_dir, new_dir);
                        this.ReloadModelData();
                    }
                }
            }
        }

        /// <summary>
        /// 자동차 번호
        /// </summary>
        [Category("ModelConfig"), DisplayName("Car number"), Description("")]
        public int CarNumber { get; set; }

        /// <summary>
        /// 모델 이미지
        /// </summary>
        [Category("ModelConfig"), DisplayName("Model image"), Description("")]
        [JsonSkip]
        public Image ModelImage { get; protected set; }

        /// <summary>
        /// 모델 이미지 파일
        /// </summary>
        [Category("ModelConfig"), DisplayName("Model image file"), Description("")]
        public string ModelImageFile
        {
            get
            {
                // The path follows the current ModelName, so after a rename it points into the
                // renamed folder.
                return ModelDataDirectory + "/model.png";
            }
        }

        /// <summary>
        /// 모델 이미지 파일 재로드
        /// </summary>
        public void ReloadModelImageFile(bool show_error = false)
        {
            // A failed load is always shown. A missing file is reported only when show_error is
            // set and the model has ROIs. In both cases ModelImage keeps its previous value.
            if (File.Exists(this.ModelImageFile))
            {
                try
                {
                    ModelImage = Image.FromFile(ModelImageFile);
                }
                catch(Exception e)
                {
                    DialogUtils.ShowErrMsg(e.Message);
                }
            }
            else
            {
                if (show_error)
                {
                    if(this.ROIs!=null && this.ROIs.Count > 0)
                    {
                        DialogUtils.ShowErrMsg("[" + ModelName + "] 모델 이미지 파일이 없습니다. (위치: " + ModelImageFile + ")");
                    }
                }
            }
        }



        [JsonSkip]
        [ReadOnly(true)]
        public int TimingCount
        {
            get
            {
                if (Timings != null)
                {
                    // For example, Timings [[0.1, 0.2], [0.3]] gives a TimingCount of 3 and a
                    // SectionCount of 2.
                    return Timings.Sum(x => x.Count);
                }
                return 0;
            }
        }

        [JsonSkip]
        [ReadOnly(true)]
        public int SectionCount
        {
            get
            {
                if (Timings != null)
                {
                    return Timings.Count();
                }
                return 0;
            }
        }

        /// <summary>검사 영역 길이 배율 리스트</summary>
        [Browsable(false)]
        public List<List<double>> Timings { get; protected set; } = new List<List<double>>();

        private string m_timingFile = "";

        /// <summary>
        /// 타이밍 파일
        /// </summary>
        [ReadOnly(true)]
        [Category("ModelConfig"), DisplayName("Timing file"), Description("")]
        [JsonSkip]
        public string TimingFile
        {
            get
            {
                return m_timingFile;
            }
            protected set
            {
                try
                {
                    // If the read throws, the path becomes "" but Timings keeps its previous
                    // contents. A null read result becomes an empty list.
                    Logger.Debug("[" + ModelName + "] Loading timing...");
                    m_timingFile = value;
                    Timings = JsonUtils.Read<List<List<double>>>(Json.ReadFromFile(TimingFile), BindingFlags.Public | BindingFlags.Instance);
                    if (Timings == null) Timings = new List<List<double>>();
                }
                catch (Exception)
                {
                    m_timingFile = "";
                }
            }
        }

        /// <summary>
        /// 모델 데이타 디렉토리
        /// </summary>
        [Category("ModelConfig"), DisplayName("Model data directory"), Description("")]
        public string ModelDataDirectory
        {
            get
            {
                // Every per-model path is built from this one, so it depends on ModelName being
                // set.
                return Global.GetModelDataPath() + "/" + ModelName;
            }
        }


        private void ReloadModelData(bool show_error = false)
        {
            // The camera folders are set first, which refreshes the file lists, and then the
            // timing file. The checks below read the values these setters just loaded.
            CameraSampleDir1 = ModelDataDirectory + "/Camera1";
            CameraSampleDir2 = ModelDataDirectory + "/Camera2";
            TimingFile = ModelDataDirectory + "/timing.json";

            if (show_error)
            {
                // The checks run only for models with ROIs. Each problem shows its own dialog.
                if(this.ROIs!=null && this.ROIs.Count > 0)
                {
                    if ((SampleImageFiles1?.Length ?? 0) == 0)
                    {
                        DialogUtils.ShowErrMsg("[" + ModelName + "] Camera1 폴더가 비어 있습니다.");
                    }
                    if ((SampleImageFiles2?.Length ?? 0) == 0)
                    {
                        DialogUtils.ShowErrMsg("[" + ModelName + "] Camera2 폴더가 비어 있습니다.");
                    }
                    if (TimingCount == 0)
                    {
                        DialogUtils.ShowErrMsg("[" + ModelName + "] 타이밍이 없습니다.");
                    }
                    // Null-conditional lengths make two missing lists compare equal, so no
                    // mismatch is reported when both folders are unreadable.
                    if (SampleImageFiles1?.Length != SampleImageFiles2?.Length)
                    {
                        DialogUtils.ShowErrMsg("[" + ModelName + "] 카메라 샘플을 잘못 지정하였습니다. (이미지 개수가 일치하지 않습니다)");
                    }
                }
            }   
        }

        /// <summary>
        /// 샘플 이미지 파일
        /// </summary>
        [Category("ModelConfig"), DisplayName("Sample images files {1}"), Description("")]
        [JsonSkip]
        public string[] SampleImageFiles1 { get; protected set; }

        /// <summary>
        /// 샘플 이미지 파일2
        /// </summary>
        [Category("ModelConfig"), DisplayName("Sample images files {2}"), Description("")]
        [JsonSkip]
        public string[] SampleImageFiles2 { get; protected set; }

        /// <summary>
        /// 카메라 샘플 디렉토리
        /// </summary>
        [Category("ModelConfig"), DisplayName("Camera sample directory {1}"), Description("")]
        [JsonSkip]
        public string CameraSampleDir1
        {
            get
            {
                return m_camSampleDir1;
            }
            protected set
            {
                try
                {
                    m_camSampleDir1 = value;
                    // Directory.GetFiles throws on a missing folder. The path is then cleared to
                    // "", while SampleImageFiles1 keeps the list it had.
                    SampleImageFiles1 = Directory.GetFiles(m_camSampleDir1);
                }
                catch (Exception)
                {
                    m_camSampleDir1 = "";
                }
            }
        }

        [Category("ModelConfig"), DisplayName("Camera sample directory {2}"), Description("")]
        [JsonSkip]
        public string CameraSampleDir2
        {
            get
            {
                return m_camSampleDir2;
            }
            protected set
            {
                try
                {
                    m_camSampleDir2 = value;
                    SampleImageFiles2 = Directory.GetFiles(m_camSampleDir2);
                }
                catch (Exception)
                {
                    m_camSampleDir2 = "";
                }
            }
        }

        [Editor(typeof(DirectoryLocationEditor), typeof(UITypeEditor))]
        [Category("ModelConfig"), DisplayName("Sample directory"), Description("")]
        [JsonSkip]
        public string SampleDirectory
        {
            get { return m_sampleDir; }
            set
            {
                //샘플 디렉토리를 읽어 들여 모델 데이타를 채운다.
                //샘플 디렉토리 구성
                /*
                 $/SampleDir/Camera1
                 $/SampleDir/Camera2
                 $/SampleDir/timing.json
                 */
                string dir = value;
                // Every check below runs before any model data is touched. For example, timing
                // [[a, b, c], [d, e]] needs exactly 5 PNG files in each of Camera1 and Camera2.
                // The first failed check throws, and its message goes to the dialog in the catch.
                if (dir != "")
                {
                    try
                    {
                        int total_items = 0;

                        ////타이밍 파일 체크
                        if (!File.Exists(dir + "/timing.json"))
                            throw new Exception("[" + ModelName + "] 타이밍 파일이 없습니다.");

                        List<List<double>> timings = null;
                        // A parse error is swallowed here and then reported as an empty timing
                        // file.
                        try
                        {
                            timings = JsonUtils.Read<List<List<double>>>(Json.ReadFromFile(dir + "/timing.json"), BindingFlags.Public | BindingFlags.Instance);
                        }
                        catch (Exception)
                        {
                        }
                        if (timings == null)
                            throw new Exception("[" + ModelName + "] 타이밍 파일이 비어 있습니다.");

                        total_items = timings.Sum(x => x.Count);

                        ////폴더체크
                        if (!Directory.Exists(dir + "/Camera1") || !Directory.Exists(dir + "/Camera2")) throw new Exception("[" + ModelName + "] 카메라 샘플 디렉토리가 없습니다.");
                        var cnt1 = new DirectoryInfo(dir + "/Camera1").GetFiles("*.png").Length;
                        var cnt2 = new DirectoryInfo(dir + "/Camera2").GetFiles("*.png").Length;
                        if ((cnt1 == 0 || cnt2 == 0)) throw new Exception("카메라 샘플이 없습니다.");
                        if (cnt1 != cnt2)
                            throw new Exception("[" + ModelName + "] 이미지 수가 일치하지 않습니다.");
                        if (cnt1 != total_items) throw new Exception("[" + ModelName + "] 타이밍 수와 이미지 수가 일치하지 않습니다.");

                        //모델 데이타 폴더에 복사
                        if (DialogUtils.AskForConfirmation("[" + ModelName + "] 계속 진행 하시겠습니까?"))
                        {
                            // The directory is recorded only after the user confirms.
                            m_sampleDir = value;
                            
                            //mdir 지우고 -> 새로 생성 후 복사
                            string mdir = ModelDataDirectory;
                            // The old camera folders and timing file are removed first because
                            // DirectoryCopy does not overwrite existing files. Other files in the
                            // model folder, such as model.png, are kept.
                            if (Directory.Exists(mdir + "/Camera1")) Directory.Delete(mdir + "/Camera1", true);
                            if (Directory.Exists(mdir + "/Camera2")) Directory.Delete(mdir + "/Camera2", true);
                            if (File.Exists(mdir + "/timing.json")) File.Delete(mdir + "/timing.json");

                            DirectoryCopy(value, mdir, true);
                            // The reload runs without dialogs. It picks up the copied file lists
                            // and timings under the current model folder.
                            ReloadModelData(false);
                        }
                    }
                    catch (Exception e)
                    {
                        DialogUtils.ShowErrMsg(e.Message);
                        return;
                    }
                }
                else
                {
                    DialogUtils.ShowErrMsg("[" + ModelName + "] 폴더가 없습니다.");
                    return;
                }
            }
        }

        [Editor(typeof(ImageFileLocationEditor), typeof(UITypeEditor))]
        [Category("ModelConfig"), DisplayName("Sample model image file"), Description("")]
        [JsonSkip]
        public string SampleModelImageFile
        {
            get
            {
                return m_sampleModelImg;
            }
            set
            {
                string file = value;
                if (file != "")
                {
                    try
                    {
                        if (!File.Exists(file)) throw new Exception("파일이 없습니다.");

                        //모델 데이타 폴더에 복사
                        if (DialogUtils.AskForConfirmation("[" + ModelName + "] 계속 진행 하시겠습니까?"))
                        {
                            m_sampleModelImg = value;
                            string mdir = ModelDataDirectory;
                            // The image is resized to 1280×1024 and written as model.png, and the
                            // loaded source image is disposed afterwards. The model folder must
                            // already exist. Otherwise Save fails and the catch shows the error.
                            using (var img = Image.FromFile(file))
                            {
                                img.Resize(new Size(1280, 1024)).Save(mdir + "/model.png");
                            }
                            // ReloadModelImageFile runs without show_error, so only load failures
                            // of the new file are reported.
                            ReloadModelImageFile();
                        }
                    }
                    catch (Exception e)
                    {
                        DialogUtils.ShowErrMsg(e.Message);
                        return;
                    }
                }
                else
                {
                    DialogUtils.ShowErrMsg("[" + ModelName + "] 파일이 없습니다.");
                    return;
                }
            }
        }


        /// <summary>
        /// Copies files and, if asked, subfolders recursively, and refuses to overwrite existing
        /// files. Errors are shown in a dialog and not rethrown, so callers carry on. Each
        /// recursive call catches its own errors, so one failing subfolder does not stop its
        /// siblings.
        /// </summary>
        private static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            try
            {
                // Get the subdirectories for the specified directory.
                DirectoryInfo dir = new DirectoryInfo(sourceDirName);
                if (!dir.Exists)
                {
                    throw new DirectoryNotFoundException(
                        "Source directory does not exist or could not be found: "
                        + sourceDirName);
                }

                DirectoryInfo[] dirs = dir.GetDirectories();
                // If the destination directory doesn't exist, create it.
                if (!Directory.Exists(destDirName))
                {
                    Directory.CreateDirectory(destDirName);
                }

                // Get the files in the directory and copy them to the new location.
                FileInfo[] files = dir.GetFiles();
                foreach (FileInfo file in files)
                {
                    string temppath = Path.Combine(destDirName, file.Name);
                    file.CopyTo(temppath, false);
                }

                // If copying subdirectories, copy them and their contents to new location.
                if (copySubDirs)
                {
                    foreach (DirectoryInfo subdir in dirs)
                    {
                        string temppath = Path.Combine(destDirName, subdir.Name);
                        DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                    }
                }
            }
            catch(Exception e)
            {
                DialogUtils.ShowErrMsg(e.Message);
            }
        }

        private string m_camSampleDir1 = "";
        private string m_camSampleDir2 = "";
        private string m_sampleDir = "";
        private string m_sampleModelImg = "";

        /// <summary>
        /// 오케이 임계값 (높을 수록 보수적으로 판단함)
        /// </summary>
        [Category("ModelConfig"), DisplayName("OK threshold"), Description("")]
        public double OKThreshold { get; set; } = 80f;

        /// <summary>
        /// 연속 NG 개수 액션 설정
        /// </summary>
        [Category("ModelConfig"), DisplayName("Continuous NG count"), Description("")]
        public int ContinuousNGCount { get; set; } = 5;

        /// <summary>
        /// 어셈블리 설명
        /// </summary>
        [Category("ModelConfig"), DisplayName("Assembly description"), Description("")]
        public string AsmDesc { get; set; } = "None";

        /// <summary>
        /// 로봇 이름
        /// </summary>
        [Category("ModelConfig"), DisplayName("Robot name"), Description("")]
        public string RobotName { get; set; } = "None";
        /// <summary>
        /// 초기화
        /// </summary>
        public void Init()
        {
            try
            {
                // A null ROIs list is replaced so that ROICount, the ROI checks and GetTotalLength
                // can iterate it.
                if (this.ROIs == null) this.ROIs = new List<ROIConfig>();
                // Both reloads report problems in dialogs here. The data folder is read first,
                // then the model image.
                ReloadModelData(true);
                ReloadModelImageFile(true);
            }
            catch (Exception e)
            {
                DialogUtils.ShowErrMsg(e.Message);
            }
        }

        /// <summary>
        /// 문자열 변환 함수
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Anything that displays this object as text shows the model name.
            return ModelName;
        }

        /// <summary>전체 길이 계산</summary>
        public double GetTotalLength()
        {
            // Sums LengthRate × Region.Height over all ROIs. For example, a ROI of height 100 at
            // rate 0.5 and one of height 40 at rate 1 give 90. No ROIs gives 0, which
            // InspectionResult replaces with 1.
            double len = 0;
            ROIs.ForEach(x =>
            {
                len += x.LengthRate * x.Region.Height;
            });
            return len;
        }
    }
}
