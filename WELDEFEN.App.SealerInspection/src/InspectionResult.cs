/*
 * Holds the state of one inspection run: the sample images grouped by section, the result images,
 * a pass/fail flag per segment, and the accumulated lengths. From these it derives the OK
 * percentage, the longest NG streak and a status line. The constructor takes the total length and
 * a clone of the model image from a ModelConfig. Callers open sections with CreateNewSection, fill
 * the lists and set OK, then persist the run with SaveDB, SaveResult and SaveSampleImages. SaveDB
 * and SaveResult share the OK/NG folder path built from the creation time, model name and sequence
 * number. SaveResult and SaveSampleImages clear the lists they write and drop their image
 * references.
 */
using LotusAPI;
using LotusAPI.MV;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.IO;
using WELDEFEN.UIControls;
using System.Reflection;
using System.Data.SQLite;
using Image = LotusAPI.MV.Image;

namespace WELDEFEN.App.SealerInspection
{
    /// <summary>
    /// 검사결과
    /// </summary>
    public class InspectionResult
    {
        /// <summary>
        /// 모델 이미지
        /// </summary>
        public Image ModelImage;

        /// <summary>
        /// 화면 캡쳐 이미지
        /// </summary>
        public Bitmap ScreenShot;

        /// <summary>현재 섹션 ID</summary>
        public int SectionID;

        /// <summary>자동차 번호
        /// </summary>
        public int CarNumber;

        /// <summary>일련번호
        /// </summary>
        public int SequenceNumber;

        /// <summary>누적 OK 길이</summary>
        public double AccumOKLength;

        /// <summary>누적 길이</summary>
        public double AccumLength;

        /// <summary>전체 길이</summary>
        public double TotalLength;

        /// <summary>검사한 영역 개수</summary>
        public int InspectedROICount;

        /// <summary>
        /// 모델 설정 정보
        /// </summary>
        public ModelConfig Model { get; protected set; }

        /// <summary>새로운 섹션 생성</summary>
        public void CreateNewSection()
        {
            // SectionID is set to the count before the add, so it equals the index of the new
            // section. For example, with 2 existing sections it becomes 2 and the list grows to 3.
            // CrrSectionImages is the same list object as the last entry, so samples added to it
            // appear in SectionImagess.
            Logger.Debug(string.Format("Adding section {0}", SectionImagess.Count));
            SectionID = SectionImagess.Count;
            CrrSectionImages = new List<SampleImage>();
            SectionImagess.Add(CrrSectionImages);
        }

        /// <summary>초기화</summary>
        public void Reset()
        {
            // Counters, lengths, SectionID and Time are left as they are. CrrSectionImages becomes
            // null, so CreateNewSection must run before samples are added again.
            SegmentResults.Clear();
            this.SectionImagess.Clear();
            ResultImages.Clear();
            this.CrrSectionImages = null;
        }

        /// <summary>
        /// 검사 개수
        /// </summary>
        public int TotalROICount
        {
            get
            {
                if (Model != null)
                {
                    return Model.ROICount;
                }
                return 0;
            }
        }

        /// <summary>
        /// 연속 NG 개수
        /// </summary>
        public int ContinuousNG
        {
            get
            {
                // Gives the longest run of false entries. For example, [true, false, false, true,
                // false] has runs of 2 and 1, so the result is 2. An empty list gives 0.
                int cngC = 0;
                int maxCNGC = 0;

                foreach (var seg in SegmentResults)
                {
                    if (!seg)
                    {
                        cngC++;
                    }
                    else
                    {
                        maxCNGC = Math.Max(maxCNGC, cngC);
                        cngC = 0;
                    }
                }
                // This catches a run that reaches the end of the list, which the loop never closes
                // with a true entry.
                maxCNGC = Math.Max(maxCNGC, cngC);
                return maxCNGC;
            }
        }

        /// <summary>
        /// OK 비율
        /// </summary>
        public double OKPercent
        {
            get
            {
                // The ratio is clamped to 0..1 and then scaled to a percentage. For example,
                // AccumOKLength 45 and TotalLength 60 gives 75.
                return Math.Max(0, Math.Min(1, AccumOKLength / TotalLength)) * 100;
            }
        }

        /// <summary>
        /// 현재 상태
        /// </summary>
        public string Stat
        {
            get
            {
                // The percentage is padded to two integer digits, so 7.5 is shown as "07.50".
                return string.Format("진행: [{0}] {1}/{2}, OK: {3}%, 연속 NG: {4}",
                    SectionID,
                    InspectedROICount, 
                    TotalROICount,
                    OKPercent.ToString("00.00"),
                    ContinuousNG);
            }
        }

        /// <summary>
        /// OK 인지
        /// </summary>
        /// <returns></returns>
        public bool IsOK()
        {
            // The percentage (0 to 100) must be strictly above OKThreshold, and the streak
            // strictly below ContinuousNGCount. For example, exactly 80.00 against a threshold of
            // 80 is NG. The result is not stored in OK.
            if (Model == null) return false;

            return OKPercent > Model.OKThreshold && ContinuousNG < Model.ContinuousNGCount;            
        }
        
        /// <summary>
        /// This flag, not IsOK(), decides whether SaveDB and SaveResult use the OK or the NG
        /// folder.
        /// </summary>
        public bool OK { get; set; }

        /// <summary>
        /// 샘플 이미지 리스트
        /// </summary>
        public List<List<SampleImage>> SectionImagess = new List<List<SampleImage>>();

        /// <summary>
        /// 검사 결과 이미지 리스트
        /// </summary>
        public List<ResultImage> ResultImages = new List<ResultImage>();

        /// <summary>
        /// 현재 섹션의 샘플 이미지 리스트
        /// </summary>
        public List<SampleImage> CrrSectionImages = new List<SampleImage>();

        /// <summary>
        /// 각 영역 별 결과
        /// </summary>
        public List<bool> SegmentResults = new List<bool>();

        /// <summary>
        /// 생성 시간
        /// </summary>
        public DateTime Time = DateTime.Now;

        /// <summary>
        /// The result directory is read once, when the instance is created. Later changes to the
        /// setting do not affect this result.
        /// </summary>
        private string BaseDir = Global.Settings.ResultDirectory;

        public InspectionResult(int seqno, ModelConfig model)
        {
            this.SequenceNumber = seqno;
            this.SectionID = 0;
            this.Model = model;
            if (model != null)
            {
                if (model.ModelImage != null)
                {
                    // The clone is what SaveResult later writes as result.jpg. It stays null when
                    // the model has no image.
                    this.ModelImage = model.ModelImage.Clone() as Image;
                }
                this.TotalLength = model.GetTotalLength();
            }
            // This keeps the OKPercent division away from zero when the model is missing or its
            // ROIs add up to no length.
            if (this.TotalLength == 0) this.TotalLength = 1;
        }

        /// <summary>
        /// 하부 디렉토리 경로
        /// </summary>
        private string SubDir { get { return string.Format("{0}/{1}", Time.ToString("yyyyMMdd"), Model.ModelName); } }

        /// <summary>
        /// 항목 이름
        /// </summary>
        private string ItemName { get { return string.Format("{0}_{1}", SequenceNumber, Time.ToString("HHmmss")); } }        

        /// <summary>
        /// 데이타베이스 레코드 저장
        /// </summary>
        public void SaveDB()
        {
            try
            {
                // Nothing is recorded without a model or for a model with no ROIs. SaveResult
                // applies the same guard.
                if (Model == null || Model.ROICount == 0) return;

                // This local variable shadows the field and holds the full per-item OK or NG
                // folder, which is stored in the RessultDir column.
                string BaseDir = OK ? this.OKDir : this.NGDir;

                Logger.Debug("Inserting database record...");
                
                // Column names fill {0}–{9} and values fill {10}–{18}. Result, InspectCount and
                // the directory bring their own quotes. Single quotes in the model name and the
                // path are doubled. Coverage is rounded to two decimals, and InspectCount is
                // stored as text such as '12/40'. CarNumber comes from the model, not from this
                // result's field.
                DbUtils.ExecuteNonQuery(
                    string.Format(@"
INSERT INTO [{0}]
(
    {1},
    {2},
    {3},
    {4},
    {5},
    {6},
    {7},
    {8},
    {9}
)
VALUES
(
{10},
'{11}',
'{12}',
{13},
{14},
{15},
{16},
{17},
{18}
)","Results","ID", "Date", "ModelName", "CarNumber", "Result", "Coverage", "InspectCount", "ContinuousNG", "RessultDir",SequenceNumber, Time.ToString("yyyy-MM-dd HH:mm:ss"),
(Model.ModelName ?? "").Replace("'", "''"), 
Model.CarNumber, 
OK?"'OK'":"'NG'", 
Math.Round(OKPercent,2), 
string.Format("'{0}/{1}'",InspectedROICount,TotalROICount), 
ContinuousNG,
"'"+BaseDir.Replace("'", "''")+"'"
                        ));
                Logger.Debug("OK");

            }
            catch (Exception e)
            {
                // Failures are only logged, and the caller gets no signal.
                Logger.Error(e.Message);
            }
        }

        /// <summary>
        /// The layout is ResultDirectory/OK/&lt;yyyyMMdd&gt;/&lt;model
        /// name&gt;/&lt;sequence&gt;_&lt;HHmmss&gt;, taken from the creation time. NGDir differs
        /// only in the NG segment.
        /// </summary>
        private string OKDir { get { return BaseDir + "/OK/" + SubDir + "/" + ItemName; } }
        private string NGDir { get { return BaseDir + "/NG/" + SubDir + "/" + ItemName; } }

        /// <summary>
        /// 결과 저장
        /// </summary>
        public void SaveResult()
        {
            try
            {
                if (Model == null || Model.ROICount == 0) return;

                Logger.Debug("Saving current result...");

                if (this.BaseDir == "")
                {
                    Logger.Error("Invalid result directory.");
                    return;
                }

                string BaseDir = OK ? this.OKDir : this.NGDir;

                // CreateDirectory also creates every missing parent folder in the date/model/item
                // path.
                Directory.CreateDirectory(BaseDir);

                //스크린 샷 저장
                string screenshot_file = BaseDir + "/screenshot.jpg";
                Logger.Debug("Saving screenshot...");
                // ScreenShot must be set before this call. Otherwise the exception is logged and
                // nothing after this point is saved.
                this.ScreenShot.Save(screenshot_file);

                Directory.CreateDirectory(BaseDir);
                //검사 결과 이미지 저장                
                string inspect_img_dir = BaseDir + "/Inspect";
                Directory.CreateDirectory(inspect_img_dir);
                Logger.Debug("Saving inspection result images...");
                // With binning off, the images are halved in scale before saving. Each image
                // reference is dropped and the list cleared so the memory can be reclaimed. A
                // second call therefore writes no inspection images.
                var use_binning = Global.Settings.UseCameraBinning;
                ResultImages.ForEach(x =>
                {
                    if (use_binning)
                    {
                        x.Image.Save(inspect_img_dir + "/" + x.GetName() + ".jpg");
                    }
                    else
                    {
                        x.Image.Scale(0.5).Save(inspect_img_dir + "/" + x.GetName() + ".jpg");
                    }
                    x.Image = null;
                });
                ResultImages.Clear();
                GC.Collect();

                //모델 이미지 저장
                Logger.Debug("Saving result image...");
                // A null ModelImage ends here with a logged error, after the other files are
                // already written.
                this.ModelImage.Save(BaseDir + "/result.jpg");
                
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
            }
        }


        /// <summary>
        /// 샘플 이미지 저장
        /// </summary>
        public void SaveSampleImages()
        {
            try
            {
                // The totals are taken before anything is saved and are used only for the progress
                // log lines.
                int total = SectionImagess.Sum(x => x.Count);
                int scount = SectionImagess.Count;
                Logger.Debug("Saving sample images...");
                Logger.Debug(string.Format("Section count: {0}", scount));
                Logger.Debug(string.Format("Sample count: {0}", total));

                //샘플 수집 카운트 증가
                string key = "Model_" + CarNumber.ToString();
                // The counter key is the model name, or Model_<car number> when there is no model.
                if (Model != null)
                {
                    key = Model.ModelName;
                }
                // The stored counter is incremented on every call and reset to 0 only after a full
                // save. For a model with ROIs, the save happens only once the previous count
                // reaches SampleSaveInterval. With an interval of 3, the calls that read 0, 1 and
                // 2 skip, and the fourth call saves. Without a model or ROIs, every call saves.
                int cnt = Registry.GetIntValue("Sample", key, 0);
                Registry.SetValue("Sample", key, cnt + 1);

                if (Model != null && Model.ROICount > 0)
                {
                    //1개라도 검사 있으면 샘플 수집 카운트 체크
                    if (cnt < Global.Settings.SampleSaveInterval)
                    {
                        //샘플 수집 주기가 아님
                        Logger.Debug("Interval count: "+cnt.ToString());
                        // On this early return SectionImagess is not cleared.
                        return;
                    }
                }
                
                // The tree written below has the form
                // SampleDirectory/<key>/<yyyyMMdd_HHmmss>/{timing.json, Camera1, Camera2}.
                // ModelConfig.SampleDirectory expects this same layout.
                string model_dir = Global.Settings.SampleDirectory + "/" + key;
                Logger.Debug("Model dir:" + model_dir);
                Directory.CreateDirectory(model_dir);

                //불필요한 디렉토리 제거
                var dirs = Directory.GetDirectories(model_dir).OrderBy(x => x).ToArray();
                var keep_dirs = Global.Settings.SampleHistoryCount;                
                // Directory names are yyyyMMdd_HHmmss, so sorted they run oldest first (the file
                // system may list them in any order). Deleting indexes
                // 0..Length-keep leaves keep-1 folders, which makes keep with the new one. For
                // example, with 5 dirs and keep 3, three are deleted.
                for(int i=0;i<=dirs.Length-keep_dirs;i++)
                {
                    try
                    {
                        // A folder that cannot be deleted is skipped silently, and the loop
                        // continues.
                        Directory.Delete(dirs[i], true);
                    }
                    catch(Exception )
                    {

                    }
                }

                // The folder is named from the current clock, not from Time. An existing folder
                // with the same name is replaced.
                string sample_dir = model_dir + "/" + DateTime.Now.ToString("yyyyMMdd_HHmmss");
                Logger.Debug("Sample directory: " + sample_dir);
                if (Directory.Exists(sample_dir))
                {
                    Directory.Delete(sample_dir, true);
                }
                Directory.CreateDirectory(sample_dir);

                //타이밍 정보 저장
                Logger.Debug("Saving timing...");
                // timing.json keeps the section structure, with one list of sample Timing values
                // per section, in the same shape ModelConfig.Timings reads.
                List<List<double>> timings = new List<List<double>>();
                foreach (var si in SectionImagess)
                {
                    timings.Add(si.Select(x => x.Timing).ToList());
                }
                JsonUtils.ToJson(timings, BindingFlags.Instance | BindingFlags.Public).Save(sample_dir + "/timing.json");

                //카메라 디렉토리
                string dir1 = sample_dir + "/Camera1";
                string dir2 = sample_dir + "/Camera2";
                Directory.CreateDirectory(dir1);
                Directory.CreateDirectory(dir2);

                // The counter runs across all sections. Every tenth image logs progress and forces
                // a collection to limit memory held by the released images.
                int c = 0;

                //카메라 이미지 저장
                foreach (var si in SectionImagess)
                {
                    foreach (var s in si)
                    {
                        // Images are saved as grayscale PNG, and the reference is cleared
                        // afterwards.
                        s.Image1.ToGray().Save(dir1 + "/" + s.GetName() + ".png");
                        s.Image1 = null;
                        c++;
                        if (c % 10 == 0)
                        {
                            Logger.Debug("Saving CAM1 images: " + c.ToString("0000") + "/" + total.ToString("0000"));
                            GC.Collect();
                        }
                    }
                }
                // When fewer cameras are running than CameraCount, a 1×1 gray placeholder is
                // written for each sample under the same name. This keeps the Camera2 PNG count
                // equal to Camera1's, which ModelConfig.SampleDirectory requires.
                if (Global.CaptureThread.Cameras.Length == Global.CameraCount)
                {
                    int c2 = 0;
                    foreach (var si in SectionImagess)
                    {
                        foreach (var s in si)
                        {
                            s.Image2.ToGray().Save(dir2 + "/" + s.GetName() + ".png");
                            s.Image2 = null;
                            c2++;
                            if (c2 % 10 == 0)
                            {
                                Logger.Debug("Saving CAM2 images: " + c2.ToString("0000") + "/" + total.ToString("0000"));
                                GC.Collect();
                            }
                        }
                    }
                }
                else
                {
                    foreach (var si in SectionImagess)
                    {
                        foreach (var s in si)
                        {
                            var img = new Image((LotusAPI.Math.Size2i)new System.Drawing.Size(1, 1), LotusAPI.MV.PixelType.Gray8);
                            img.Save(dir2 + "/" + s.GetName() + ".png");
                        }
                    }
                }

                this.SectionImagess.Clear();
                GC.Collect();
                Logger.Info("OK");

                // The counter is reset only when every step succeeded. After an exception it stays
                // incremented, so the next call tries again.
                Registry.SetValue("Sample", key, 0);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message + "\n" + e.StackTrace);
            }
        }
    }
}
