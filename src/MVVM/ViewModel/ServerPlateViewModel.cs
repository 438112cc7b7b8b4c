/*
 * Represents one server entry in a list. It polls its server through SampQuery every 15 seconds
 * for the host name and player count, and offers a command that marks it as the chosen server.
 * Selection works through the shared MainViewModel.Instance: it reads and writes that instance's
 * ServerID and ServersList, and the chosen ID is saved through GameSettingsModel. Each successful
 * poll also recomputes the total player count across every entry in ServersList.
 */
using launcher.Core;
using launcher.MVVM.Model;
using launcher_template.MVVM.Model;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace launcher.MVVM.ViewModel
{
    internal class ServerPlateViewModel : ObservableObject
    {
        private string _serverPlayers;
        private string _serverName;
        /// <summary>
        /// Offset chosen from the host name length in updateStats, either -150 or 0, and exposed
        /// for the view to bind.
        /// </summary>
        private int _hostnameCharsCount;
        /// <summary>
        /// Settings object that is reloaded and saved each time this plate is chosen.
        /// </summary>
        GameSettingsModel model;

        #region ServerPlayers
        public string ServerPlayers
        {
            get { return _serverPlayers; }
            set { _serverPlayers = value; NotifyPropertyChanged("ServerPlayers"); }
        }
        #endregion
        public string ServerName
        {
            get { return _serverName; }
            set { _serverName = value; NotifyPropertyChanged("ServerName"); }
        }
        public int HostnameCharsCount
        {
            get { return _hostnameCharsCount; }
            set { _hostnameCharsCount = value; NotifyPropertyChanged("HostnameCharsCount"); }
        }
        public int ServerID { get; set; }
        public RelayCommand ChooseServerCommand { get; set; }

        private string _choosedServerColor;
        private string _serverNumber;
        /// <summary>
        /// These starting colours equal the "not chosen" values that ChooseServerCommand restores
        /// on the previously chosen plate.
        /// </summary>
        private string _serverNameColor = "#768192";
        private string _serverOnlineColor = "#9dafca";
        private string _serverBackgroundColor;
        private int _serverOnline;

        /// <summary>
        /// This constructor leaves ChooseServerCommand null and starts no polling.
        /// </summary>
        public ServerPlateViewModel()
        {
        }
        public ServerPlateViewModel(string ip, ushort port)
        {
            updateStats(ip, port);

            ChooseServerCommand = new RelayCommand(o =>
            {
                // The previous index is kept before it is overwritten so that its plate can be
                // reset below. The plate that gets highlighted is whichever one sits at index
                // ServerID in ServersList, so ServerID must match this plate's position in that
                // list.
                int CurrentServer = MainViewModel.Instance.ServerID;
                MainViewModel.Instance.ServerID = ServerID;
                MainViewModel.Instance.ServersList[MainViewModel.Instance.ServerID].ChoosedServerColor = "#ffc000";
                MainViewModel.Instance.ServersList[MainViewModel.Instance.ServerID].ServerNameColor = "#4b4a59";
                MainViewModel.Instance.ServersList[MainViewModel.Instance.ServerID].ServerOnlineColor = "#4b4a59";
                MainViewModel.Instance.ServersList[MainViewModel.Instance.ServerID].ServerBackgroundColor = "#ffffff";

                // When the same plate is clicked again this block is skipped and the plate stays
                // highlighted. Otherwise the old plate returns to Transparent and to its default
                // text colours.
                if (CurrentServer != MainViewModel.Instance.ServerID)
                {
                    MainViewModel.Instance.ServersList[CurrentServer].ChoosedServerColor = "Transparent";
                    MainViewModel.Instance.ServersList[CurrentServer].ServerBackgroundColor = "Transparent";
                    MainViewModel.Instance.ServersList[CurrentServer].ServerNameColor = "#768192";
                    MainViewModel.Instance.ServersList[CurrentServer].ServerOnlineColor = "#9dafca";
                }
                // The current settings are read, only ServerID is changed, and the whole object is
                // saved back.
                model = GameSettingsModel.getGameSettings();
                model.ServerID = ServerID;
                GameSettingsModel.saveGameSettings(model);
                
            });
        }

        #region ChoosedServerColor
        public string ChoosedServerColor
        {
            get { return _choosedServerColor; }
            set { _choosedServerColor = value; NotifyPropertyChanged("ChoosedServerColor"); }
        }
        #endregion

        #region ServerNumber

        public string ServerNumber
        {
            get { return _serverNumber; }
            set { _serverNumber = value; NotifyPropertyChanged("ServerNumber"); }
        }
        #endregion

        #region ServerNameColor

        public string ServerNameColor
        {
            get { return _serverNameColor; }
            set { _serverNameColor = value; NotifyPropertyChanged("ServerNameColor"); }
        }

        public string ServerOnlineColor
        {
            get { return _serverOnlineColor; }
            set { _serverOnlineColor = value; NotifyPropertyChanged("ServerOnlineColor"); }
        }
        public string ServerBackgroundColor
        {
            get { return _serverBackgroundColor; }
            set { _serverBackgroundColor = value; NotifyPropertyChanged("ServerBackgroundColor"); }
        }

        public int ServerOnline
        {
            get { return _serverOnline; }
            set { _serverOnline = value; NotifyPropertyChanged("ServerOnline"); }
        }
        #endregion

        /// <summary>
        /// This is an async void loop started from the constructor and it has no exit. A plate
        /// built with an ip and port therefore keeps querying for the life of the process. Each
        /// query runs on a thread-pool thread through Task.Run, so the property setters raise their
        /// notifications from that thread.
        /// </summary>
        private async void updateStats(string ip, ushort port)
        {
            while (true)
            {
                await Task.Run(() =>
                {
                    SampQuery sampQuery = new SampQuery(ip, port);
                    try
                    {
                        ServerName = sampQuery.GetServerInfo().HostName;
                        // Names longer than 13 characters give -150. For example, a 20-character
                        // name yields -150 and an 8-character name yields 0.
                        if (ServerName.Length > 13)
                        {
                            HostnameCharsCount = -150;
                        }
                        else
                        {
                            HostnameCharsCount = 0;
                        }
                        ServerPlayers = $"{sampQuery.GetServerInfo().Players} Online";
                        ServerOnline = sampQuery.GetServerInfo().Players;
                        // Sums ServerOnline over every plate, counting offline plates as 0, so the
                        // total reflects the latest poll of each plate.
                        int allPlayers = 0;
                        foreach (var item in MainViewModel.Instance.ServersList)
                        {
                            allPlayers += item.ServerOnline;
                        }
                        MainViewModel.Instance.SummaryServersOnline = allPlayers;
                    }
                    catch
                    {
                        // Any exception inside the try marks this plate offline with zero players.
                        // The shared total is not recomputed on this path.
                        ServerName = "Сервер оффлайн";
                        ServerPlayers = "offline";
                        ServerOnline = 0;
                    }
                });
                // 15 * 1000 ms gives 15 seconds between polls, measured from the end of the
                // previous query.
                await Task.Delay(15 * 1000);
            }
        }


    }
}
