using System;
using System.IO;
using UniLib.Common;

namespace UniLib.Logger
{
    public enum LEVELS
    {
        INFO = 0,
        ERROR = 1,
    }

    /// <summary>
    /// Appends time, level and message to one log file. Messages under the set level are dropped.
    /// Until SetValue is called, the file is log.txt in the Log folder under the program's folder.
    /// </summary>
    public static class Log
    {
        private static readonly object _lock = new object();
        private static string _fileName = "log.txt";
        private static string _folder = null;
        private static LEVELS _level = LEVELS.INFO;

        public static void SetValue(string fileName, string folder)
        {
            _fileName = fileName;
            _folder = folder;
        }

        public static void SetLevel(LEVELS level)
        {
            _level = level;
        }

        public static void Info(string message)
        {
            Write(LEVELS.INFO, message);
        }

        public static void Error(string message)
        {
            Write(LEVELS.ERROR, message);
        }

        public static void Error(Exception ex)
        {
            Write(LEVELS.ERROR, ex.Message + ex.InnerException + ex.StackTrace);
        }

        private static void Write(LEVELS level, string message)
        {
            if (level < _level)
            {
                return;
            }
            try
            {
                lock (_lock)
                {
                    string folder = mConfig.FixPath(_folder ?? mConfig.GetRootPath() + "/Log/");
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder, _fileName),
                        $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}{Environment.NewLine}");
                }
            }
            catch
            {
                // A log that cannot be written must not stop the program.
            }
        }
    }
}
