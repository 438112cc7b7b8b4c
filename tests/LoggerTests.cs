/*
 * Writes two entries and checks the last two lines of the log, since the file is appended to and
 * may hold lines from earlier runs.
 */
using System;
using System.IO;
using launcher.Core.Logger;
using Xunit;

namespace launcher.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void WriteLogAppendsTheCodeAndTheMessage()
        {
            // UpdaterViewModel creates the logs folder at start.
            Directory.CreateDirectory(AppContext.BaseDirectory + "/logs");

            Logger.WriteLog("Обновления не требуются", "Version");
            Logger.WriteLog("Закончилась подписка", "status");

            string[] lines = File.ReadAllLines(AppContext.BaseDirectory + "/logs/launcher.log");
            Assert.Contains("[Version] Обновления не требуются", lines[lines.Length - 2]);
            Assert.StartsWith($"[{DateTime.Now:yyyy-MM-dd}", lines[lines.Length - 1]);
            Assert.Contains("[status] Закончилась подписка", lines[lines.Length - 1]);
        }
    }
}
