namespace Studio
{
    using System.Collections.Generic;
    using UnityEngine;
    using rowIds = Google2u.Localization.rowIds;

    /// <summary>
    /// The texts the game says to the player and to friends, picked from the localization table.
    /// </summary>
    public static class Communicator
    {
        /// <summary>
        /// The studio's games on Facebook: Facebook app id to the studio's game id. Apps not listed
        /// here are not the studio's.
        /// </summary>
        static readonly Dictionary<string, string> studioGamesOnFacebook = new Dictionary<string, string>();

        public static string PACKAGE
        {
            get { return Application.identifier; }
        }

        public static string GetStudiosGameIdFromFbGameId(string fbGameId)
        {
            string gameId;
            return fbGameId != null && studioGamesOnFacebook.TryGetValue(fbGameId, out gameId) ? gameId : null;
        }

        public static string GetTipText()
        {
            return TextStrings.Get(StudioRandom.pickRandom(rowIds.ID_TIP_1, rowIds.ID_TIP_2, rowIds.ID_TIP_3, rowIds.ID_TIP_4, rowIds.ID_TIP_5, rowIds.ID_TIP_6, rowIds.ID_TIP_7));
        }

        public static string GetSharingText()
        {
            return TextStrings.Get(StudioRandom.pickRandom(rowIds.ID_SHARE_TEXT, rowIds.ID_SHARE_TEXT_1, rowIds.ID_SHARE_TEXT_2, rowIds.ID_SHARE_TEXT_3, rowIds.ID_SHARE_TEXT_4, rowIds.ID_SHARE_TEXT_5));
        }

        public static string RateMeDialog()
        {
            return TextStrings.Get(StudioRandom.pickRandom(rowIds.ID_RATE_TEXT_1, rowIds.ID_RATE_TEXT_2, rowIds.ID_RATE_TEXT_3, rowIds.ID_RATE_TEXT_4, rowIds.ID_RATE_TEXT_5, rowIds.ID_RATE_TEXT_6, rowIds.ID_RATE_TEXT_7));
        }

        /// <summary>
        /// Sent to a friend the player has beaten at the level.
        /// </summary>
        public static string GetBooMessage(int level)
        {
            return TextStrings.GetFmt(rowIds.ID_BOO_LEVEL_TEXT, level);
        }

        /// <summary>
        /// Sent to a friend who is ahead at the level.
        /// </summary>
        public static string GetChasingMessage(int level)
        {
            return TextStrings.GetFmt(rowIds.ID_CHASING_LEVEL_TEXT, level);
        }

        /// <summary>
        /// The come-back notifications, one for each delay LocalNotifications schedules.
        /// </summary>
        public static string[] GetMissYouNotificationText()
        {
            rowIds[] rows = { rowIds.ID_NOTI_MSG_1, rowIds.ID_NOTI_MSG_2, rowIds.ID_NOTI_MSG_3, rowIds.ID_NOTI_MSG_4, rowIds.ID_NOTI_MSG_5, rowIds.ID_NOTI_MSG_6, rowIds.ID_NOTI_MSG_7, rowIds.ID_NOTI_MSG_8, rowIds.ID_NOTI_MSG_9, rowIds.ID_NOTI_MSG_10 };
            string[] texts = new string[rows.Length];
            for (int i = 0; i < rows.Length; i++)
            {
                texts[i] = TextStrings.Get(rows[i]);
            }
            return texts;
        }
    }
}
