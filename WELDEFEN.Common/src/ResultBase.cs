/*
 * Base for an inspection result that gathers named point clouds, registration results and
 * matrices, and saves them under a folder tree chosen by pass/fail state, date, model name and a
 * cleaned name. Save and SaveAs write a screenshot twice (into the result folder and into a shared
 * per-day folder), a serialized copy of this object as result.cbor, each cloud's PLY and shade
 * image, and each registration result using its dictionary key as prefix. OK and Date must be set
 * before saving because both pick the folder. Subclasses supply SaveDB.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Linq;
using LotusAPI;
using LotusAPI.Config;
using LotusAPI.MV;
using LotusAPI.Robotics;
using LotusAPI.Algorithm;
using LotusAPI.Math;

namespace WELDEFEN.Common
{
	[JsonSerializable]
	public abstract class ResultBase
	{
		/// <summary>
		/// Thread-safe dictionaries keyed by a name that later becomes a file prefix. Clouds are
		/// left out of the serialized data, while RegResults and Matrices are included.
		/// </summary>
		[JsonSkip]
		public ConcurrentDictionary<string, Pointcloud> Clouds = new ConcurrentDictionary<string, Pointcloud>();
		public ConcurrentDictionary<string, RegistrationResult> RegResults = new ConcurrentDictionary<string, RegistrationResult>();
		public ConcurrentDictionary<string, Matrix44d> Matrices = new ConcurrentDictionary<string, Matrix44d>();

		public ModelConfigBase Model { get; protected set; } = null;

		public string BodyNo { get; set; } = "";
		public string SeqNo { get; set; } = "";

		/// <summary>
		/// On a hit this also sets the stored result's Name to the key in upper case; a missing key
		/// returns null.
		/// </summary>
		public RegistrationResult GetResultOrDefault(string key)
		{
			RegistrationResult result;
			if(RegResults.TryGetValue(key, out result))
			{
				result.Name = key.ToUpper();
				return result;
			}

			return null;
		}

		public bool Empty => Clouds.Count == 0 && RegResults.Count == 0 && Matrices.Count == 0;

		public DateTime Date { get; set; } = DateTime.Now;
		[JsonSkip]
		public bool SaveClouds { get; set; } = true;

		public bool OK { get; set; } = false;

		[JsonSkip]
		public Bitmap ScreenShot { get; set; } = null;

		/// <summary>
		/// SeqNo "12" and BodyNo "ab-3" give "_12_AB3", since only digits, underscores and A–Z
		/// survive after upper-casing. The date is formatted as "yyyyMMdd_HHmmss", and a prefix, if
		/// any, goes in front with "_".
		/// </summary>
		string GetResultName(string prefix = "")
		{
			string fname = "_" + SeqNo + "_" + BodyNo;
			return (prefix == "" ? Date.ToString("yyyyMMdd_HHmmss") : prefix + "_" + Date.ToString("yyyyMMdd_HHmmss")) + new string(fname.ToUpper().Where(c => (c >= '0' && c <= '9') || c == '_' || (c >= 'A' && c <= 'Z')).ToArray());
		}
		private string _resultDir = "";

		public ResultBase(ModelConfigBase model, string result_dir)
		{
			Model = model;
			_resultDir = result_dir;
		}

		/// <summary>
		/// Layout is &lt;result_dir&gt;/OK or NG/yyyyMMdd/&lt;model name&gt;/&lt;result name&gt;.
		/// This does not check whether the folder already exists.
		/// </summary>
		protected string GetResultDir(string prefix = "")
		{
			return _resultDir + "/" + (OK ? "OK" : "NG") + "/" + Date.ToString("yyyyMMdd") + "/" + Model.Name + "/" + GetResultName(prefix);
		}
		/// <summary>
		/// Resets Date to now, then adds a counter while the folder exists: "X" is taken, so it
		/// tries "X_0", then "X_1", and so on, each built from the base rather than stacked.
		/// </summary>
		protected string GetNewResultDir()
		{
			Date = DateTime.Now;

			string dir = _resultDir + "/" + (OK ? "OK" : "NG") + "/" + Date.ToString("yyyyMMdd") + "/" + Model.Name + "/" + GetResultName();
			string d = dir;

			int i = 0;
			while(Directory.Exists(d))
			{
				d = dir + $"_{i++}";
			}

			return d;
		}

		protected string ScreenShotDir
		{
			get
			{
				return _resultDir + "/" + (OK ? "TOTAL_OK" : "TOTAL_NG") + "/" + Date.ToString("yyyyMMdd");
			}
		}

		/// <summary>
		/// Starts with "/" so it can be appended straight to a folder path.
		/// </summary>
		protected string GetScreenShotFile(string prefix = "")
		{
			return "/" + Model.Name + "_" + GetResultName(prefix) + ".jpg";
		}

		public virtual void Init()
		{
		}

		/// <summary>
		/// Does nothing without a Model. A failed folder creation is only logged and saving
		/// continues, and any exception ends the remaining steps and is logged with its stack
		/// trace.
		/// </summary>
		public virtual void Save(string prefix = "")
		{
			try
			{
				if(Model == null)
					return;

				Logger.Log("[" + Model.Name + "] Saving result...");

				string dir = GetResultDir(prefix);
				string tdir = ScreenShotDir;

				Logger.Log("Creating directory '" + dir + "' ...");
				Directory.CreateDirectory(dir);

				if(!Directory.Exists(dir))
				{
					Logger.Error("Failed to create directory '" + dir + "'");
				}

				Logger.Log("Creating directory '" + tdir + "' ...");
				Directory.CreateDirectory(tdir);

				if(!Directory.Exists(tdir))
				{
					Logger.Error("Failed to create directory '" + tdir + "'");
				}

				string tFile = tdir + GetScreenShotFile(prefix);
				string dFile = dir + GetScreenShotFile(prefix);

				Logger.Debug("Saving result screenshot @'" + tFile + "'...");
				if(ScreenShot != null)
				{
					ScreenShot.Save(dFile);
					ScreenShot.Save(tFile);
				}

				Logger.Debug("Saving result data @'" + dir + "'...");
				// The object is serialized after the OK and Date that chose the folder, so the
				// stored data matches the folder name.
				JsonUtils.ToJson(this).Save(dir + "/result.cbor");

				if(Clouds != null && Clouds.Count > 0)
				{
					foreach(var kv in Clouds)
					{
						// SaveClouds controls only the PLY files; shade images are still written
						// for every non-null cloud.
						if(SaveClouds)
						{
							if(kv.Value != null)
							{
								kv.Value.WritePLY(dir + "/" + kv.Key + "_wc.ply");
							}
						}
						if(kv.Value != null)
						{
							kv.Value.ShadeImage?.Save(dir + "/" + kv.Key + ".jpg");
						}
					}
				}

				if(RegResults != null && RegResults.Count > 0)
				{
					foreach(var kv in RegResults)
					{
						if(kv.Value != null)
						{
							// The dictionary key becomes the prefix, for example "left_scene.ply"
							// in the same folder.
							kv.Value.Save(dir, kv.Key);
						}
					}

				}
			}
			catch(Exception ex)
			{
				Logger.Error(ex.Message);
				Logger.Trace(ex.StackTrace);
			}
		}

		public abstract void SaveDB();

		/// <summary>
		/// Same steps as Save but into the given folder, with no prefix on the screenshot name. The
		/// per-day screenshot copy still goes under ScreenShotDir.
		/// </summary>
		public virtual void SaveAs(string result_dir)
		{
			try
			{
				if(Model == null)
					return;

				Logger.Log("[" + Model.Name + "] Saving result at @" + result_dir + "...");

				string tdir = ScreenShotDir;

				Logger.Log("Creating directory '" + result_dir + "' ...");
				Directory.CreateDirectory(result_dir);

				if(!Directory.Exists(result_dir))
				{
					Logger.Error("Failed to create directory '" + result_dir + "'");
				}

				Logger.Log("Creating directory '" + tdir + "' ...");
				Directory.CreateDirectory(tdir);

				if(!Directory.Exists(tdir))
				{
					Logger.Error("Failed to create directory '" + tdir + "'");
				}

				string tFile = tdir + GetScreenShotFile();
				string dFile = result_dir + GetScreenShotFile();

				Logger.Debug("Saving result screenshot @'" + tFile + "'...");
				if(ScreenShot != null)
				{
					ScreenShot.Save(dFile);
					ScreenShot.Save(tFile);
				}

				Logger.Debug("Saving result data @'" + result_dir + "'...");
				JsonUtils.ToJson(this).Save(result_dir + "/result.cbor");

				if(Clouds != null && Clouds.Count > 0)
				{
					foreach(var kv in Clouds)
					{
						if(SaveClouds)
						{
							if(kv.Value != null)
							{
								kv.Value.WritePLY(result_dir + "/" + kv.Key + "_wc.ply");
							}
						}
						if(kv.Value != null)
						{
							kv.Value.ShadeImage?.Save(result_dir + "/" + kv.Key + ".jpg");
						}
					}
				}

				if(RegResults != null && RegResults.Count > 0)
				{
					foreach(var kv in RegResults)
					{
						if(kv.Value != null)
						{
							kv.Value.Save(result_dir, kv.Key);
						}
					}

				}
			}
			catch(Exception ex)
			{
				Logger.Error(ex.Message);
				Logger.Trace(ex.StackTrace);
			}
		}
	}
}
