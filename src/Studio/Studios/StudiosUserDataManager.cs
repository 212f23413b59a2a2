/*
 * Tracks the player's last record known to match the cloud and the data fetched for other games,
 * both cached in obscured prefs. GetUserDataToUpload builds a fresh snapshot and returns it only
 * when it differs from the last saved copy. LoadedMyDataFromCloud applies a cloud record to
 * analytics, store data and level unlocks, then makes it the new baseline.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Studio.Studios
{
    public class StudiosUserDataManager: MonoBehaviour
    {
        [HideInInspector]
        StudiosUserData lastSavedData;

        [HideInInspector]
        public List<StudiosUserData> lastCrossData;

        const string PP_KEY_LAST_SAVED_DATA         = "StudiosUserDataManager.LastSavedData";
        const string PP_KEY_CROSS_DATA         = "StudiosUserDataManager.CrossData";

        /// <summary>
        /// Initialize from local data
        /// </summary>
        public void Initialize()
        {
            // Both fields stay null when nothing is stored, so the first upload check compares
            // against null.
            lastSavedData                       = StudioJsonConvert.DeserializeObscuredPrefs<StudiosUserData>(
                                                            PP_KEY_LAST_SAVED_DATA, null);
            lastCrossData                       = StudioJsonConvert.DeserializeObscuredPrefs<List<StudiosUserData>>(
                                                            PP_KEY_CROSS_DATA, null);
        }

        /// <summary>
        /// Gets the user data which needs to be uploaded to the cloud
        /// </summary>
        public StudiosUserData GetUserDataToUpload()
        {
            StudiosUserData currentUserData      = new StudiosUserData();
            currentUserData.Initialize();

            // Returns null when nothing changed, so the caller can leave out its own data.
            if (currentUserData.IsSame(lastSavedData))
            {
                return null;
            }

            return currentUserData;
        }

        /// <summary>
        /// loaded fresh data from cloud
        /// </summary>
        public void LoadedMyDataFromCloud(StudiosUserData myData)
        {
            // myData must be non-null. Each part is applied only when present, and a MaxLevel of
            // zero or less unlocks nothing.
            if (myData.LocalAnalyticsData != null)
            {
                StudioSingleton<LocalAnalytics>.Instance.RetrievedFromCloud(myData.LocalAnalyticsData);
            }

            if (myData.GameStoreData != null)
            {
                GameStoreData.LoadedFromCloud(myData.GameStoreData);
            }

            if(myData.MaxLevel > 0)
            {
                StudioSingleton<ScoreManager>.Instance.CheckLevelsAreUnlocked(myData.MaxLevel,false);
            }

            // This becomes the baseline, so GetUserDataToUpload returns null until local data
            // differs from it.
            lastSavedData = myData;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(PP_KEY_LAST_SAVED_DATA, StudioJsonConvert.Serialize(lastSavedData));
        }

        /// <summary>
        /// loaded fresh data from cloud
        /// </summary>
        public void LoadedCrossDataFromCloud(List<StudiosUserData> crossGameData)
        {
            // The list is replaced whole, not merged, and saved at once.
            lastCrossData = crossGameData;

            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(PP_KEY_CROSS_DATA, StudioJsonConvert.Serialize(lastCrossData));
        }
    }
}
