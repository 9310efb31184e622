/*
 * Static application-wide state for the sealer inspection program: settings file paths under the
 * startup folder, the car model list kept as JSON, general settings kept in LotusAPI.Registry and
 * exposed through property-grid attributes, and shared objects such as the capture thread,
 * controller server and result viewer. Init must run at startup. It reads the language from the
 * registry, builds the resource manager, localizes the listed types, loads the controller map and
 * sets the reset clock. Terminate stops the running parts, and CleanUpResultDir prunes dated
 * result folders using the keep-day setting.
 */
using WELDEFEN.App.SealerInspection.Hardware;
using WELDEFEN.App.SealerInspection.UI;
using WELDEFEN.UIControls;
using Abeo.Controls;
using LotusAPI;
using LotusAPI.Controls.Editors;
using LotusAPI.HW;
using LotusAPI.MV;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using WELDEFEN.App.SealerInspection;

namespace WELDEFEN.App.SealerInspection
{
    /// <summary>
    /// Every member is static; the nested GeneralSettings is reached through the single Settings
    /// instance.
    /// </summary>
    public sealed class Global
    {
        // Cameras
        public const int CameraCount = 2;

        // Language
        private static string Language = "ko-KR";

        // Static members
        public static ResourceManager LocalizedResource;   
        public static ResourceManager Resources;

        private static CultureInfo Culture;

        public static void SaveModelSettings()
        {
            try
            {
                // Nothing is checked or saved unless the user grants permission; a refusal returns
                // silently.
                if (DialogUtils.AskForPermission() == true)
                {
                    new LotusAPI.Json();

                    // Check overlap
                    var many = Enumerable.Select(Enumerable.Where(Enumerable.GroupBy(Models, x => x.CarNumber), g => g.Count() > 1), y => y.Key).ToList();
                    foreach (int carNumber in many)
                    {
                        DialogUtils.ShowErrMsg(string.Format("이미 존재하는 차종번호 입니다. ({0})", carNumber));
                    }

                    // Finally, save the content
                    LotusAPI.JsonUtils.ToJson(Models, BindingFlags.Instance | BindingFlags.Public).Save(GetModelSettingPath());
                    DialogUtils.ShowInfoMsg("모델 설정이 성공적으로 저장되었습니다.");
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a write error, is shown to the user in a dialog rather
                // than logged.
                LotusAPI.DialogUtils.ShowErrMsg(ex.Message);
            }
        }

        // Property
        public static string SettingDir
        {
            get
            {
                // Built with forward slashes from the executable's folder; the paths derived from
                // it are returned without creating anything.
                return Application.StartupPath + "/Settings";
            }
        }

        // File Path
        public static string GetCameraSettingPath()
        {
            return SettingDir + "/camera_setting.json";
        }

        public static string GetControllerSettingPath()
        {
            return SettingDir + "/controller_settings.json";
        }

        public static string GetModelSettingPath()
        {
            return SettingDir + "/model_setting.json";
        }

        public static string GetModelDataPath()
        {
            return SettingDir + "/Models";
        }

        public static string GetDatabasePath()
        {
            return SettingDir + "/database.db";
        }

        /// <summary>
        /// Per-language resource folder, e.g. Resources/ko-KR for the default language; unlike the
        /// settings paths, it is created on first request, so Localize can save into it.
        /// </summary>
        public static string GetHelpPath()
        {
            string dir = Application.StartupPath + "/Resources/" + Language;
            if (Directory.Exists(dir) == false) Directory.CreateDirectory(dir);
            return dir;
        }

        // Models
        public static List<ModelConfig> Models = new List<ModelConfig>();

        /// <summary>
        /// Replaces Models with the list read from model_setting.json; if reading fails, the error
        /// is only logged and Models keeps its previous contents, an empty list before the first
        /// load.
        /// </summary>
        public static void LoadModelConfig()
        {
            try
            {
                Logger.Info("Loading model configuration...");
                // A null result from the reader becomes an empty list, so the Init calls below and
                // later users of Models never see null.
                Models = LotusAPI.JsonUtils.Read<List<ModelConfig>>(Json.ReadFromFile(GetModelSettingPath()), BindingFlags.Instance | BindingFlags.Public) ?? new List<ModelConfig>();
                // Each model is initialized after the whole list is assigned; an exception here
                // leaves Models already replaced but only partly initialized.
                Models.ForEach(x => x.Init());
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Deletes subfolders of dir whose name is a yyyyMMdd date strictly before delete_date; a
        /// missing dir is a no-op.
        /// </summary>
        private static void DeleteResultDir(string dir, DateTime delete_date)
        {
            try
            {
                // Check directory
                if (Directory.Exists(dir) == false) return;

                // Browse the directory
                DirectoryInfo root = new DirectoryInfo(dir);
                foreach (DirectoryInfo di in root.GetDirectories())
                {
                    try
                    {
                        // Names that do not form a valid eight-digit date throw here, are logged,
                        // and the loop moves on, so folders with other names are left in place.
                        var date = DateTime.ParseExact(di.Name, "yyyyMMdd", CultureInfo.InvariantCulture);
                        // Strictly earlier: a folder dated exactly delete_date is kept.
                        if (date < delete_date)
                        {
                            // Old result, remove it
                            Logger.Debug("Deleting directory '" + di.FullName + "'...");
                            // Recursive delete removes the folder together with all files inside
                            // it.
                            Directory.Delete(di.FullName, true);
                        }
                    }
                    catch (Exception it)
                    {
                        Logger.Error(it.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Prunes the OK and NG subfolders of the configured result directory, keeping
        /// ResultKeepDayCount days counted back from today's midnight.
        /// </summary>
        public static void CleanUpResultDir()
        {
            try
            {
                Logger.Info("Cleaning old result directories...");
                DateTime now = DateTime.Now;
                // Time of day is dropped, so the cutoff is always a midnight, whatever time this
                // runs.
                DateTime date = new DateTime(now.Year, now.Month, now.Day);
                Logger.Debug("Today: " + date.ToString());
                // With the default 30, the cutoff is midnight 30 days ago: the folder named for
                // that day survives and the one for the day before is deleted. Zero keeps only
                // today's and later folders; a negative count moves the cutoff into the future and
                // deletes today's folder too.
                DateTime d = date.AddDays(-Settings.ResultKeepDayCount);
                Logger.Debug("Keep day count: " + Settings.ResultKeepDayCount.ToString());
                Logger.Debug("=> Will delete result before: " + d.ToString());
                string dir = Settings.ResultDirectory;
                DeleteResultDir(dir + "/OK", d);
                DeleteResultDir(dir + "/NG", d);
                Logger.Info("DONE");
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        // Main form
        public static FormMain MainForm { get; set; } = null;

        // Colors
        public static Color Color_UpperLimit = SolarizedColorPalette.Red;
        public static Color Color_LowerLimit = SolarizedColorPalette.Blue;
        public static Color Color_Width = SolarizedColorPalette.Green;
        public static Color Color_OK = Color.Lime;
        public static Color Color_NG = Color.Red;
        public static Color Color_ROI = Color.Blue;
        public static Color Color_SelectedROI = Color.Magenta;

        // Mode
        public static bool ManualConnect = false;

        // Daily reset time
        public static AlarmClock ResetClock = new AlarmClock();

        // Languages
        public static void SetLanguage(string lang)
        {
            // Only updates the field and the registry; Resources is not rebuilt and Localize is
            // not called here, and Init reads the stored value on the next start.
            Language = lang;
            Registry.SetValue("Language", Language);
        }

        public static string GetLanguage()
        {
            return Language;
        }

        public static void LocalizeType(System.Type objT)
        {
            LotusAPI.TypeUtils.SetPropertyInfo(objT);
        }

        /// <summary>
        /// Loads stored type info from the language folder, registers the listed types with
        /// LotusAPI.TypeUtils, then saves the type info back to the same folder. A failure is
        /// logged and skips the remaining steps.
        /// </summary>
        public static void Localize()
        {
            try
            {
                LotusAPI.TypeUtils.LoadTypeInfo(GetHelpPath());
                LocalizeType(typeof(Global.GeneralSettings));
                LocalizeType(typeof(LotusAPI.HW.CameraDevice));
                LocalizeType(typeof(ModelConfig));
                LocalizeType(typeof(WELDEFEN.App.SealerInspection.Hardware.ControllerServer));
                LocalizeType(typeof(LotusAPI.MV.SealerDetector));
                LocalizeType(typeof(ROIConfig));
                LocalizeType(typeof(CommandInfo));
                LotusAPI.TypeUtils.SaveTypeInfo(GetHelpPath());
            }
            catch (Exception exc)
            {
                LotusAPI.Logger.Error(exc.Message);
            }
        }

        /// <summary>
        /// Shared settings instance; most of its properties read the registry on every access
        /// instead of caching, while ResetTime goes through ResetClock.
        /// </summary>
        public static GeneralSettings Settings = new GeneralSettings();

        /// <summary>
        /// Each browsable property appears in a property grid under its Category and DisplayName;
        /// its registry key and default sit in its accessors.
        /// </summary>
        public class GeneralSettings
        {
            public event EventHandler ResetTimeChanged;
            [Category("GENERAL")]
            [DisplayName("Reset time")]
            [Description("Reset time everyday")]
            public string ResetTime
            {
                // Returns the clock's value rather than the registry entry, so the two can differ
                // until the setter or Init brings them in line.
                get { return ResetClock.SetTime; }
                set
                {
                    try
                    {
                        // The clock is set first: if it rejects the value, the exception is
                        // swallowed and neither the event nor the registry write happens.
                        ResetClock.SetTime = value;
                        // Listeners receive null for both sender and arguments.
                        if (this.ResetTimeChanged != null) this.ResetTimeChanged(null, null);
                        Registry.SetValue("ResetTime", value);
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            [Category("GENERAL")]
            [DisplayName("Camera FPS")]
            [Description("The camera sampling FPS")]
            public int CaptureFPS
            {
                get { return Registry.GetIntValue("CaptureFPS", 5); }
                set
                {
                    // Declining permission discards the new value, so the getter keeps returning
                    // the stored one; on acceptance the value is stored, applied to the capture
                    // thread and the thread is restarted.
                    if (DialogUtils.AskForPermission() == true)
                    {
                        LotusAPI.Registry.SetValue("CaptureFPS", value);
                        CaptureThread.CaptureFPS = value;
                        CaptureThread?.ResumeRestart();
                    }
                }
            }

            [Category("GENERAL")]
            [DisplayName("Result directory")]
            [Description("The location where the inspection result will be stored")]
            [Editor(typeof(DirectoryLocationEditor), typeof(System.Drawing.Design.UITypeEditor))]
            public string ResultDirectory
            {
                // The default path is returned without being created; only the setter creates the
                // folder.
                get { return Registry.GetStringValue("ResultDir", "D:/Results"); }
                set
                {
                    LotusAPI.Registry.SetValue("ResultDir", value);
                    // The registry is written before the folder is created, so a failure creating
                    // it still leaves the new path stored.
                    if (Directory.Exists(value) == false) Directory.CreateDirectory(value);
                }
            }

            [Category("GENERAL")]
            [DisplayName("Sample directory")]
            [Description("The location where the samples will be stored")]
            [Editor(typeof(DirectoryLocationEditor), typeof(System.Drawing.Design.UITypeEditor))]
            public string SampleDirectory
            {
                get { return Registry.GetStringValue("SampleDir", "C:/Samples"); }
                set
                {
                    LotusAPI.Registry.SetValue("SampleDir", value);
                    if (Directory.Exists(value) == false) Directory.CreateDirectory(value);
                }
            }

            [Category("GENERAL")]
            [DisplayName("Recent result count")]
            [Description("The number of items that will be shown in the recent result list.")]
            public int RecentResultCount
            {
                get { return (LotusAPI.Registry.GetIntValue("RecentResultCount", 5)); }
                set { LotusAPI.Registry.SetValue("RecentResultCount", value); }
            }

            [Category("GENERAL")]
            [DisplayName("Max timing error")]
            [Description("Max timing error")]
            public int MaxTimingError
            {
                get { return (LotusAPI.Registry.GetIntValue("MaxTimingError", 20)); }
                set { LotusAPI.Registry.SetValue("MaxTimingError", value); }
            }

            [Category("GENERAL")]
            [DisplayName("Use camera binning")]
            [Description("Use camera binning function to reduce resolution")]
            public bool UseCameraBinning
            {
                get { return (LotusAPI.Registry.GetBoolValue("UseCameraBinning", false)); }
                set { LotusAPI.Registry.SetValue("UseCameraBinning", value); }
            }

            // Sampling function
            [Category("SAMPLING")]
            [DisplayName("Sample history count")]
            [Description("")]
            public int SampleHistoryCount
            {
                get { return (LotusAPI.Registry.GetIntValue("SampleHistoryCount", 5)); }
                set { LotusAPI.Registry.SetValue("SampleHistoryCount", value); }
            }

            [Category("SAMPLING")]
            [DisplayName("Sample save interval")]
            [Description("")]
            public int SampleSaveInterval
            {
                get { return (LotusAPI.Registry.GetIntValue("SampleSaveInterval", 10)); }
                set { LotusAPI.Registry.SetValue("SampleSaveInterval", value); }
            }

            [Category("SAMPLING")]
            [DisplayName("최대 섹션 시간")]
            [Description("")]
            public int MaxSectionTime
            {
                get { return (LotusAPI.Registry.GetIntValue("MaxSectionTime", 10)); }
                set { LotusAPI.Registry.SetValue("MaxSectionTime", value); }
            }

            [Category("SAMPLING")]
            [DisplayName("최대 샘플링 시간")]
            [Description("")]
            public int MaxSamplingTime
            {
                get { return (LotusAPI.Registry.GetIntValue("MaxSamplingTime", 60)); }
                set { LotusAPI.Registry.SetValue("MaxSamplingTime", value); }
            }

            [Category("SAMPLING")]
            [DisplayName("동적 샘플링")]
            [Description("")]
            [Browsable(false)]
            public bool DynamicResampling
            {
                // The registry key is DynamicSampling, not the property name; Browsable(false)
                // hides it from the grid, but SetDefault still resets it.
                get { return (LotusAPI.Registry.GetBoolValue("DynamicSampling", true)); }
                set { LotusAPI.Registry.SetValue("DynamicSampling", value); }
            }

            [Category("DB")]
            [DisplayName("Show image path")]
            [Description("")]
            public bool ShowImagePath
            {
                get { return (LotusAPI.Registry.GetBoolValue("ShowImagePath", false)); }
                set { LotusAPI.Registry.SetValue("ShowImagePath", value); }
            }

            [Category("GENERAL")]
            [DisplayName("Show live image")]
            [Description("")]
            public bool ShowLiveImage
            {
                get { return (LotusAPI.Registry.GetBoolValue("ShowLiveImage", true)); }
                set { LotusAPI.Registry.SetValue("ShowLiveImage", value); }
            }

            [Category("GENERAL")]
            [DisplayName("Font height")]
            [Description("")]
            public int FontHeight
            {
                get { return (LotusAPI.Registry.GetIntValue("FontHeight", 32)); }
                set { LotusAPI.Registry.SetValue("FontHeight", value); }
            }

            [Category("GENERAL")]
            [DisplayName("VisionPass")]
            [Description("Vision pass feature")]
            public bool VisionPass
            {
                get { return (LotusAPI.Registry.GetBoolValue("VisionPass", false)); }
                set { LotusAPI.Registry.SetValue("VisionPass", value); }
            }

            /// <summary>
            /// Read-only views of the fixed file locations; they have no setter and are not stored
            /// in the registry.
            /// </summary>
            [Category("CONFIG")]
            [ReadOnly(true)]
            [DisplayName("Database file")]
            [Description("Database file")]
            public string DatabaseFile
            {
                get { return (Global.GetDatabasePath()); }
            }

            [Category("CONFIG")]
            [ReadOnly(true)]
            [DisplayName("Camera setting file")]
            [Description("Camera setting file")]
            public string CameraSettingFile
            {
                get { return (Global.GetCameraSettingPath()); }
            }

            [Category("CONFIG")]
            [ReadOnly(true)]
            [DisplayName("Controller setting file")]
            [Description("Controller setting file")]
            public string ControllerSettingFile
            {
                get { return (Global.GetControllerSettingPath()); }
            }

            [Category("CONFIG")]
            [ReadOnly(true)]
            [DisplayName("Model setting file")]
            [Description("Model setting file")]
            public string ModelSettingFile
            {
                get { return (Global.GetModelSettingPath()); }
            }

            [Category("GENERAL")]
            [DisplayName("Result keep day count")]
            [Description("Keep result for this amount of days, delete ealier results")]
            public int ResultKeepDayCount
            {
                get { return (LotusAPI.Registry.GetIntValue("ResultKeepDayCount", 30)); }
                set { LotusAPI.Registry.SetValue("ResultKeepDayCount", value); }
            }

            /// <summary>
            /// Writes defaults straight into the registry without the property setters, so
            /// ResetClock, the capture thread FPS and the result and sample folders are not updated
            /// by this call.
            /// </summary>
            public void SetDefault()
            {
                Registry.SetValue("ResetTime", "07:00");
                Registry.SetValue("CaptureFPS", 5);
                Registry.SetValue("ResultDir", "D:/Results");
                Registry.SetValue("SampleDir", "C:/Samples");
                Registry.SetValue("RecentResultCount", 5);
                Registry.SetValue("MaxTimingError", 20);
                // No property in this class reads SuppressSealerOffSignal.
                Registry.SetValue("SuppressSealerOffSignal", true);
                Registry.SetValue("SampleHistoryCount", 5);
                Registry.SetValue("SampleSaveInterval", 10);
                Registry.SetValue("DynamicSampling", true);
                Registry.SetValue("MaxSamplingTime", 60);
                Registry.SetValue("MaxSectionTime", 10);
                Registry.SetValue("ShowImagePath", false);
                Registry.SetValue("ShowLiveImage", true);
                Registry.SetValue("FontHeight", 32);
                Registry.SetValue("VisionPass", false);
                Registry.SetValue("UseCameraBinning", false);
                Registry.SetValue("ResultKeepDayCount", 30);
            }
        }

        // Controller
        public static ControllerServer ControllerServer = new ControllerServer();

        // Camera thread
        public static CameraCaptureThread CaptureThread = new CameraCaptureThread();
        /// <summary>
        /// Second name for the same capture thread object.
        /// </summary>
        public static CameraCaptureThread CameraCaptureThread => CaptureThread;
        public static CameraDevice Cam1, Cam2;
        /// <summary>
        /// Looks up a localized string, falling back to the key itself when Resources is not yet
        /// created or returns null for it.
        /// </summary>
        public static string GetString(string key) => Resources?.GetString(key) ?? key;

        public static void DisconnectCameras()
        {
            try
            {
                // A null Cameras collection and null entries are skipped; an exception from one
                // camera ends the loop before the later cameras and is only logged.
                if(Global.CaptureThread.Cameras != null)
                    foreach (var c in Global.CaptureThread.Cameras) c?.Disconnect();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }


        public static void Init()
        {
            // Init catches nothing itself: Localize logs its own errors, but exceptions from
            // LoadMap or the clock setter reach the caller.
            Logger.Info("Initializing system resources...");

            // Language must be read before Localize runs, because the help folder it loads from
            // and saves to depends on it.
            Language = Registry.GetStringValue("Language", "ko-KR");
            // Base name is the product name plus .Properties.Resources in this assembly; until
            // this runs, GetString returns keys and GetColor returns red.
            Resources = new ResourceManager(Application.ProductName + ".Properties.Resources", Assembly.GetExecutingAssembly());

            // Set localization
            Localize();
            
            // Load the controller map
            ControllerServer.LoadMap();
            
            // Set the reset time
            ResetClock.SetTime = Registry.GetStringValue("ResetTime", "07:00");
            Logger.Info("Reset time = " + ResetClock.SetTime);
        }

        // Program closing
        public static void Terminate()
        {
            // The event log entry is written before shutdown, outside the try block.
            EventLog.Info("App closed by user.", 0);

            try
            {
                // A failure in one of these steps skips the later ones in this block and is only
                // logged; Library.Terminate below runs regardless.
                CaptureThread?.Stop();
                ControllerServer?.Stop();
                DisconnectCameras();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            // Terminate library
            Library.Terminate();
        }

        /// <summary>
        /// Reads a resource string of the form R,G,B, e.g. "255,128,0" gives Color.FromArgb(255,
        /// 128, 0) with full alpha.
        /// </summary>
        public static Color GetColor(string key)
        {
            try
            {
                string[] t = Resources.GetString(key).Split(',');
                // Parts after the third are ignored; a missing key, fewer than three parts,
                // non-numeric text or a component outside 0 to 255 throws and is logged.
                return Color.FromArgb(int.Parse(t[0]), int.Parse(t[1]), int.Parse(t[2]));
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
            // Red is the fallback colour for every failure.
            return Color.Red;
        }

        // 데이타베이스로부터 해당 검사 정보를 화면에 표시
        static FormImageView FormResultView = new FormImageView();

        /// <summary>
        /// Only the first row is used; an empty table throws from Rows[0] and nothing here catches
        /// it. The one shared view form is reused, so each call replaces what it showed before.
        /// </summary>
        public static void ShowResult(DataTable dt)
        {
            // The folder is read from the column named RessultDir; a table without that column
            // throws.
            FormResultView.ShowResult(dt.Rows[0]["RessultDir"].ToString());
            FormResultView.Show();
        }
    }
}
