/*
 * Builds the main screen's data from the API answer in LauncherModel.LauncherModelSelf and from
 * settings.json: one plate per game server with the saved server chosen, plus the news list.
 * installGameAsync downloads the game archive into GamePath, unpacks it, records the install in
 * settings and sets AppStatus for the bound view. The API answer must be parsed before this class
 * is built, since the constructor reads LauncherModelSelf at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Windows;
using launcher.Core;
using launcher.Core.Enums;
using launcher.MVVM.Model;

namespace launcher.MVVM.ViewModel
{
    internal class MainViewModel : ObservableObject
    {
        /// <summary>
        /// Points to the most recently built instance.
        /// </summary>
        public static MainViewModel Instance;
        private int _summaryServersOnline;
        private E_ApplicationStatus _appStatus;

        public List<ServerPlateViewModel> ServersList { get; private set; } = new List<ServerPlateViewModel>();
        public List<NewsViewModel> NewsList { get; private set; }
        public int ServerID { get; set; }

        public int SummaryServersOnline
        {
            get { return _summaryServersOnline; }
            set { _summaryServersOnline = value; NotifyPropertyChanged("SummaryServersOnline"); }
        }

        public E_ApplicationStatus AppStatus
        {
            get { return _appStatus; }
            set { _appStatus = value; NotifyPropertyChanged("AppStatus"); }
        }

        public MainViewModel()
        {
            Instance = this;
            ServerID = GameSettingsModel.getGameSettings().ServerID;

            // Filled aside and handed over whole: each plate's background query reads ServersList
            // as soon as the plate is made.
            List<ServerPlateViewModel> servers = new List<ServerPlateViewModel>();
            foreach (string server in LauncherModel.LauncherModelSelf.launcher_servers)
            {
                string[] address = server.Split(':');
                // Count is read before Add, so the third entry gets ServerID 2 and ServerNumber
                // "3".
                servers.Add(new ServerPlateViewModel(address[0], ushort.Parse(address[1]))
                {
                    ServerID = servers.Count,
                    ServerNumber = (servers.Count + 1).ToString()
                });
            }
            ServersList = servers;
            // A saved index past the end, such as 5 with three servers, leaves no plate chosen.
            if (ServerID < ServersList.Count)
            {
                ServersList[ServerID].ChooseServerCommand.Execute(null);
            }

            NewsList = LauncherModel.LauncherModelSelf.launcher_news;
            foreach (NewsViewModel news in NewsList)
            {
                // AboutNewsCommand can't open a news item without a URL.
                if (string.IsNullOrEmpty(news.NewsURL))
                {
                    news.AboutButtonVisibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Being async void, it cannot be awaited, and a failed download or extraction does not
        /// reach the caller.
        /// </summary>
        public async void installGameAsync()
        {
            GameSettingsModel gameSettingsModel = GameSettingsModel.getGameSettings();
            string archivePath = gameSettingsModel.GamePath + "/game.zip";
            using (WebClient wc = new WebClient())
            {
                await wc.DownloadFileTaskAsync(new Uri(LauncherModel.LauncherModelSelf.launcher_game_url), archivePath);
            }
            // Unpacked over what is left: the callers delete only the folder's top-level files.
            using (ZipArchive archive = ZipFile.OpenRead(archivePath))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string path = Path.Combine(gameSettingsModel.GamePath, entry.FullName);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    // Directory entries such as "data/" have an empty Name; their folder is made
                    // just above and nothing is extracted.
                    if (entry.Name != String.Empty)
                    {
                        // Passing true lets files already in GamePath be replaced.
                        entry.ExtractToFile(path, true);
                    }
                }
            }
            File.Delete(archivePath);
            // The settings read at the start are written back whole with only the install flag
            // changed.
            gameSettingsModel.IsGameDownloaded = true;
            GameSettingsModel.saveGameSettings(gameSettingsModel);
            AppStatus = E_ApplicationStatus.eGameInstalled;
        }
    }
}
