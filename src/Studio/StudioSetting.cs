/*
 * Holds the player's toggle preferences in one UserSetting object and stores it as a JSON string
 * in PlayerPrefs under a single key. Initialize must run first: it installs defaults and then
 * replaces them with any stored data, so HasUserSetting stays false until then. The overridden
 * Save calls the base save and then writes the current object back, writing nothing while no
 * object exists.
 */
namespace Studio {
    using UnityEngine;
using DG.Tweening;

    public class StudioSetting : StudioSingleton<StudioSetting> {

        /// <summary>
        /// The whole settings object lives under this one key, so renaming it loses every stored
        /// preference.
        /// </summary>
        const string PP_KEY = "SELDAVEX.Setting";

        public class UserSetting {
            public bool animationOn {get;set;}
            public bool musicOn {get;set;}
            public bool soundOn {get;set;}
            public bool notificationOn {get;set;}
            public bool lifeNotificationOn {get;set;}
            public bool spinNotificationOn {get;set;}
            public bool bonusLevelNotificationOn {get;set;}
            public bool animalOn {get;set;}
            public bool recordingOn {get;set;}
            public bool rewardedPreRoll { get; set; }

            /// <summary>
            /// These defaults apply to a new player and whenever stored data is missing or
            /// unreadable: every switch is on except recordingOn.
            /// </summary>
            public UserSetting() {
                animationOn = true;
                musicOn = true;
                soundOn = true;
                notificationOn = true;
                lifeNotificationOn = true;
                spinNotificationOn = true;
                bonusLevelNotificationOn = true;
                animalOn = true;
                recordingOn = false;
                rewardedPreRoll = true;
            }

            public override string ToString ()
            {
                return string.Format ("[UserSetting: animationOn={0}, musicOn={1}, soundOn={2}, notificationOn={3}, lifeNotificationOn={4}, spinNotificationOn={5}, animalOn={6}, recordingOn={7}, rewardedPreRoll={8}]", animationOn, musicOn, soundOn, notificationOn, lifeNotificationOn, spinNotificationOn, animalOn, recordingOn, rewardedPreRoll);
            }

        }


        public UserSetting userSetting { get; private set; }


        public void Initialize() {
            userSetting = new UserSetting ();
            ReadSetting ();
        }

        /// <summary>
        /// True only once an instance exists and Initialize has assigned userSetting.
        /// </summary>
        public static bool HasUserSetting {
            get {
                return StudioSetting.HasInstance && StudioSetting.Instance.userSetting != null;
            }
        }


        protected override void Save() {
            base.Save();
            SaveSetting();
        }

        void ReadSetting() {
            // An absent or empty entry leaves the defaults from Initialize in place.
            string data = PlayerPrefs.GetString (PP_KEY, string.Empty);
            if (!string.IsNullOrEmpty (data)) {

                // A fresh default object goes in as the second argument, and a null result is
                // replaced with defaults below, so userSetting is not left null here.
                this.userSetting = StudioJsonConvert.Deserialize<UserSetting> (data, new UserSetting());
                if (this.userSetting == null) {
                    StudioLog.Error ("User Setting is null");
                    this.userSetting = new UserSetting ();
                }
                StudioLog.Dbg ("ReadSetting Setting = " + this.userSetting);
            } else {
                //do nothing
            }
        }

        void SaveSetting() {
            if (this.userSetting != null) {
                // PlayerPrefs.SetString only changes Unity's in-memory store; Unity writes it to
                // disk on PlayerPrefs.Save or a normal quit.
                PlayerPrefs.SetString (PP_KEY, 
                    StudioJsonConvert.Serialize(this.userSetting, string.Empty));
                StudioLog.Dbg ("Saving Setting = " + this.userSetting);
            } else {
                //do nothing
            }
        }
    }

}
