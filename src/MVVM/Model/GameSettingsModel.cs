/*
 * Loads and stores the launcher settings as JSON in settings.json beside the exe, through
 * Newtonsoft.Json.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace launcher.MVVM.Model
{
    // The launcher's settings.json, kept beside the exe.
    internal class GameSettingsModel
    {
        private static readonly string SettingsPath = AppDomain.CurrentDomain.BaseDirectory + "/settings.json";

        public string LauncherID { get; set; }
        public string LauncherVersion { get; set; }
        public string LauncherApiURL { get; set; }
        public string GamePath { get; set; }
        public bool IsGameDownloaded { get; set; }
        public int ServerID { get; set; }

        /// <summary>
        /// Reads and parses the file anew on each call, so each caller gets its own object holding
        /// what was last saved; a missing file makes File.ReadAllText throw.
        /// </summary>
        public static GameSettingsModel getGameSettings()
        {
            return JsonConvert.DeserializeObject<GameSettingsModel>(File.ReadAllText(SettingsPath));
        }

        public static void saveGameSettings(GameSettingsModel model)
        {
            File.WriteAllText(SettingsPath, JsonConvert.SerializeObject(model, Formatting.Indented));
        }
    }
}
