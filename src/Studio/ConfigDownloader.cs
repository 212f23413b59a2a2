/*
 * Holds the game's remote config, starting from built-in defaults. The config getter builds a
 * default Config on first read, and ConfigDownloaded swaps in a downloaded one and raises
 * ConfigUpdated. Readers such as the ad checks fetch config on each use, so they see the new
 * object as soon as a download arrives.
 */
using Studio;
using System;
using System.Collections.Generic;

namespace Studio
{
	public class ConfigDownloader : StudioSingleton<ConfigDownloader> {
		/// <summary>
		/// Starts as an empty delegate, so it can be invoked even when nothing has subscribed.
		/// </summary>
		public static Action ConfigUpdated = () => { };
		public const string ConfigColName = "Config";

		ConfigDownloader.Config defaultConfig;

		public ConfigDownloader.Config config
		{
			get {
                if (this.defaultConfig == null)
                {
                    // Created on first access, so the getter never returns null.
                    // InitializeDefaultConfig adds nothing; the defaults come from the
                    // constructors.
                    this.defaultConfig = new Config();
                    this.defaultConfig.InitializeDefaultConfig();
                }
			    return defaultConfig;
			}
		}

		/// <summary>
		/// A downloaded config replaces the defaults; a null download changes nothing and raises no
		/// ConfigUpdated event.
		/// </summary>
		public void ConfigDownloaded(ConfigDownloader.Config newConfig){
			if (newConfig!=null) {
				defaultConfig = newConfig;
				ConfigUpdated ();
			}
		}

		[Serializable]
		public class Config {
			public DateTime DateCreated { get; set; }
			public Setting setting { get; set; }
			public string PromoAppDir { get; set; }
			public List<PromoApp> toPromote { get; set; }
			public List<AdminGift> toAward { get; set; }
			public List<String> whiteList { get; set; }
			public List<StudiosGoals> studiosGoals { get; set; }
			/// <summary>
			/// Not set by the constructor, so it starts null, unlike the lists.
			/// </summary>
			public Dictionary<string, String> fbToGameMap { get; set; }

			public Config(){
				// Records the local time of creation.
				this.DateCreated = DateTime.Now;
				this.setting = new Setting();
				this.PromoAppDir = String.Empty;
				this.toPromote = new List<PromoApp> ();
				this.toAward = new List<AdminGift> ();
				this.whiteList=new List<string> ();
                this.studiosGoals = new List<StudiosGoals>();
			}

			public void InitializeDefaultConfig(){
			}

			public override string ToString () {
				// Serialized as indented JSON with null values left out.
				return StudioJsonConvert.SerializeObjectIgnoreNull (this, Newtonsoft.Json.Formatting.Indented, string.Empty);
			}

			[Serializable]
			public class Setting {
				public int MinGap { get; set; }
				/// <summary>
				/// Derived rather than stored, using integer division: the default MinGap of 90
				/// gives 18, and 94 would also give 18.
				/// </summary>
				public int MinGapAdLocation { get { return MinGap / 5; } }
				public float Adjust { get; set; }
				public DateTime NewLevelsTime { get; set;}
				public string GoogleDevUrl { get; set; }
				public bool EnableAdShowIosToggle { get; set; }

				public int AdLevelQuest { get; set; }
				public int AdLevelSpinWheel { get; set; }

				public int AdLevelLocalGift { get; set; }

				public int AdLevelMap { get; set; }

				public int AdLevelMenu { get; set; }

				public int AdLevelUnderground { get; set; }

				/// <summary>
				/// Default level thresholds rise by location: quest 100, spin wheel 200, local gift
				/// 250, map 500 and menu 800, while Underground needs only 20.
				/// </summary>
				public Setting(){
					this.MinGap = 90;
					this.Adjust = 1.0f;
					this.NewLevelsTime = DateTime.MinValue;
					this.GoogleDevUrl = String.Empty;
					this.AdLevelQuest = 100;
					this.AdLevelSpinWheel = 200;
					this.AdLevelLocalGift = 250;
					this.AdLevelMap = 500;
					this.AdLevelMenu = 800;
					this.AdLevelUnderground = 20;
					this.EnableAdShowIosToggle = true;
				}

				public override string ToString () {
					return string.Format ("[Setting: MinGap={0}, MinGapAdLocation={1}, Adjust={2}, NewLevelsTime={3}, GoogleDevUrl={4}, EnableAdShowIosToggle={5}, AdLevelQuest={6}, AdLevelSpinWheel={7}, AdLevelLocalGift={8}, AdLevelMap={9}, AdLevelMenu={10}, AdLevelUnderground={11}]", MinGap, MinGapAdLocation, Adjust, NewLevelsTime, GoogleDevUrl, EnableAdShowIosToggle, AdLevelQuest, AdLevelSpinWheel, AdLevelLocalGift, AdLevelMap, AdLevelMenu, AdLevelUnderground);
				}
			}
		} 
	}
}
