using System;
using System.IO;

namespace launcher.Core.Logger
{
    internal static class Logger
    {
        // The logs folder is created beside the exe at start (UpdaterViewModel).
        public static void WriteLog(string message, string code)
        {
            File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "/logs/launcher.log",
                $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] [{code}] {message}{Environment.NewLine}");
        }
    }
}
