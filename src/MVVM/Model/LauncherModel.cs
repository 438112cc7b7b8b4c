using System.Collections.Generic;
using launcher.MVVM.ViewModel;

namespace launcher.MVVM.Model
{
    // The launcher API's answer for this launcher.
    internal class LauncherModel
    {
        public static LauncherModel LauncherModelSelf;

        public string launcher_version { get; set; }
        public string launcher_gameversion { get; set; }
        public bool launcher_game_protect { get; set; }
        public int launcher_game { get; set; }
        public string launcher_url { get; set; }
        public string launcher_name_exe { get; set; }
        public string launcher_logo { get; set; }
        public string launcher_game_url { get; set; }
        public string status { get; set; }
        // "ip:port" of each game server, in the order they are shown.
        public List<string> launcher_servers { get; set; }
        public List<NewsViewModel> launcher_news { get; set; }

        public LauncherModel()
        {
            LauncherModelSelf = this;
        }
    }
}
