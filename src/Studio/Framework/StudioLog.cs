namespace Studio
{
    using System;
    using UnityEngine;

    /// <summary>
    /// The game's log. Messages below the level set by Loader or StudioLoggingLevel are dropped:
    /// ERROR keeps errors and exceptions, WARNING adds warnings, DEBUG keeps everything.
    /// </summary>
    public static class StudioLog
    {
        public enum LoggingLevel
        {
            ERROR,
            WARNING,
            DEBUG
        }

        static LoggingLevel level = LoggingLevel.DEBUG;

        public static void SetLoggingLevel(LoggingLevel loggingLevel)
        {
            level = loggingLevel;
        }

        public static void Dbg(string message)
        {
            if (level >= LoggingLevel.DEBUG)
            {
                Debug.Log(message);
            }
        }

        public static void Info(string message, UnityEngine.Object context = null)
        {
            Dbg(message);
        }

        public static void Warn(string message)
        {
            if (level >= LoggingLevel.WARNING)
            {
                Debug.LogWarning(message);
            }
        }

        public static void Error(string message, UnityEngine.Object context = null)
        {
            Debug.LogError(message);
        }

        /// <summary>
        /// An exception the caller caught and handled: logged as an error with its trace.
        /// </summary>
        public static void Exception(Exception e, UnityEngine.Object context = null)
        {
            Debug.LogError((context != null ? context.GetType().Name + ": " : "") + e);
        }
    }
}
