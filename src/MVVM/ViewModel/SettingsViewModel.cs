/*
 * Backs the settings window: the game folder, the launcher and game version labels, an ENB shader
 * toggle, and commands to save, browse, repair or reinstall the game and to reinstall the
 * launcher. Its state is read at construction from GameSettingsModel.getGameSettings and the
 * shared LauncherModel.LauncherModelSelf. The ENB state is kept on disk as a marker file named
 * enable or disable in the game folder's shaders subfolder. Repair and reinstall delete files in
 * the game folder and then hand over to MainViewModel.Instance to download the game again.
 */
using System;
using launcher.Core;
using launcher.Core.Enums;
using launcher.MVVM.Model;
using launcher.MVVM.View;
using Microsoft.Win32.SafeHandles;
using System.Windows;
using System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;
using System.Net;
using System.ComponentModel;
using System.IO;

namespace launcher.MVVM.ViewModel
{
    internal class SettingsViewModel : ObservableObject
    {
        /// <summary>
        /// Shown only until the constructor replaces it with launcher_version.
        /// </summary>
        private string _launcherVersionText = "0.0.1";
        /// <summary>
        /// Set by the SelectedPath setter and set again by the constructor, which also takes
        /// launcher_game_protect into account.
        /// </summary>
        private bool _isGamePathEmpty;
        private bool _IsEnbEnabled;
        private string _gameVersionText;
        private string _selectedPath;
        private Visibility _fixButtonVisibility = Visibility.Collapsed;
        private Visibility _IsENBVisible = Visibility.Collapsed;

        GameSettingsModel _gameSettingsModel;
        LauncherModel _launcherModel;

        public bool IsGamePathEmpty
        {
            get { return _isGamePathEmpty; }
            set { _isGamePathEmpty = value; NotifyPropertyChanged("IsGamePathEmpty"); }
        }

        /// <summary>
        /// The setter acts on disk immediately. Turning it on renames shaders/disable to
        /// shaders/enable, or creates an empty enable file when no disable file exists; turning it
        /// off does the reverse. The constructor also goes through this setter when it restores the
        /// stored state.
        /// </summary>
        public bool IsEnbEnabled
        {
            get { return _IsEnbEnabled; }
            set
            {
                _IsEnbEnabled = value;
                if (_IsEnbEnabled)
                {
                    if (File.Exists(SelectedPath + "/shaders/disable"))
                    {
                        File.Move(SelectedPath + "/shaders/disable", SelectedPath + "/shaders/enable");
                    }
                    else
                    {
                        // Dispose closes the stream that File.Create returns, so the marker file
                        // is not left open.
                        File.Create(SelectedPath + "/shaders/enable").Dispose();
                    }
                }
                else
                {
                    if (File.Exists(SelectedPath + "/shaders/enable"))
                    {
                        File.Move(SelectedPath + "/shaders/enable", SelectedPath + "/shaders/disable");
                    }
                    else
                    {
                        File.Create(SelectedPath + "/shaders/disable").Dispose();
                    }
                }

                NotifyPropertyChanged("IsEnbEnabled");
            }
        }

        

        public RelayCommand SaveSettingsCommand { get; set; }
        public RelayCommand OpenFolderCommands { get; set; }
        public RelayCommand ReinstallGameCommand { get; set; }
        public RelayCommand ReinstallLauncherCommand { get; set; }
        public RelayCommand FixGameCommand { get; set; }

        public string LauncherVersionText
        {
            get { return _launcherVersionText; }
            set { _launcherVersionText = value; NotifyPropertyChanged("LauncherVersionText"); }
        }
        public string GameVersionText
        {
            get { return _gameVersionText; }
            set { _gameVersionText = value; NotifyPropertyChanged("GameVersionText"); }
        }

        public string SelectedPath
        {
            get { return _selectedPath; }
            set { 
                _selectedPath = value; 
                // Only an exactly empty string counts as empty here; a null path leaves
                // IsGamePathEmpty false.
                if (_selectedPath == String.Empty)
                {
                    IsGamePathEmpty = true;
                }
                else
                {
                    IsGamePathEmpty = false;
                }
                NotifyPropertyChanged("SelectedPath"); 
            }
        }

        public Visibility FixButtonVisibility
        {
            get { return _fixButtonVisibility; }
            set { _fixButtonVisibility = value; NotifyPropertyChanged("FixButtonVisibility"); }
        }
        public Visibility IsENBVisible
        {
            get { return _IsENBVisible; }
            set { _IsENBVisible = value; NotifyPropertyChanged("IsENBVisible"); }
        }

        /// <summary>
        /// SelectedPath must be set before the shaders checks below, because they build their paths
        /// from it.
        /// </summary>
        public SettingsViewModel()
        {
            _gameSettingsModel = GameSettingsModel.getGameSettings();
            _launcherModel = LauncherModel.LauncherModelSelf;
            SelectedPath = _gameSettingsModel.GamePath;
            LauncherVersionText = LauncherModel.LauncherModelSelf.launcher_version;
            GameVersionText = LauncherModel.LauncherModelSelf.launcher_gameversion;
            // This overrides the result from the setter. The path counts as empty only when it is
            // "" and launcher_game_protect is false; for example, "" with protection on gives
            // false.
            IsGamePathEmpty = !(SelectedPath != "" || _launcherModel.launcher_game_protect);
            // The repair button is shown only when launcher_game_protect is true.
            FixButtonVisibility = _launcherModel.launcher_game_protect ? Visibility.Visible : Visibility.Collapsed;
            // The ENB toggle is shown only for the crp game type; otherwise IsENBVisible stays
            // Collapsed.
            if (LauncherModel.LauncherModelSelf.launcher_game == (int)E_Game_Type.crp)
            {
                IsENBVisible = Visibility.Visible;
            }

            // Creates the shaders folder so that marker files can be written later; this is
            // skipped when the path is null or empty.
            if (!string.IsNullOrEmpty(SelectedPath) && !Directory.Exists(SelectedPath + "/shaders/"))
            {
                Directory.CreateDirectory(SelectedPath + "/shaders/");
            }
            // When neither marker exists, IsEnbEnabled keeps its default of false and no file is
            // written.
            if (File.Exists(SelectedPath + "/shaders/enable"))
            {
                IsEnbEnabled = true;
            }else if (File.Exists(SelectedPath + "/shaders/disable"))
            {
                IsEnbEnabled = false;
            }

            SaveSettingsCommand = new RelayCommand(o =>
            {
                _gameSettingsModel.GamePath = SelectedPath;
                // IsGameDownloaded depends only on whether gta_sa.exe exists directly in the
                // chosen folder at the moment of saving.
                if (!File.Exists(SelectedPath + "\\gta_sa.exe"))
                {
                    _gameSettingsModel.IsGameDownloaded = false;
                }
                else
                {
                    _gameSettingsModel.IsGameDownloaded = true;
                }
                GameSettingsModel.saveGameSettings(_gameSettingsModel);
                SettingsWindowView.Instance.Close();
            });
            OpenFolderCommands = new RelayCommand(o =>
            {
                using (var folderBrowserDialog = new FolderBrowserDialog())
                {
                    if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                    {
                        SelectedPath = folderBrowserDialog.SelectedPath;
                        // This updates the in-memory settings only; nothing is written until
                        // SaveSettingsCommand runs.
                        _gameSettingsModel.GamePath = SelectedPath;
                    }
                }
            });
            FixGameCommand = new RelayCommand(o =>
            {
                // Proceeds only on Yes; any other answer leaves the folder untouched.
                if (System.Windows.Forms.MessageBox.Show("Все файлы в выбранном пути, не соответствующие сборке игры, будут безвозвратно удалены. Вы действительно желаете починить игру?","Warning",MessageBoxButtons.YesNo,MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(SelectedPath);
                    try
                    {
                        // GetFiles lists only top-level files, so subfolders such as shaders and
                        // their contents are kept.
                        foreach (FileInfo file in directoryInfo.GetFiles())
                        {
                            file.Delete();
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // The loop stops at the first access-denied file and shows an error. Files
                        // deleted before that stay deleted, and nothing is reinstalled.
                        new CustomErrorsWindow("#776 Ошибка удаления.\nСвяжитесь с администрацией.") { Owner = MainWindow.Instance }.ShowDialog();
                        return;
                    }
                    // installGameAsync is started without awaiting it; the status is then set to
                    // downloading and this window closes.
                    MainViewModel.Instance.installGameAsync();
                    MainViewModel.Instance.AppStatus = E_ApplicationStatus.eGameDownloading;
                    SettingsWindowView.Instance.Close();

                }
            });
            ReinstallGameCommand = new RelayCommand(o =>
            {
                // Does the same delete-and-reinstall as FixGameCommand, but without a confirmation
                // prompt and with a different error text.
                DirectoryInfo directoryInfo = new DirectoryInfo(SelectedPath);
                try
                {
                    foreach (FileInfo file in directoryInfo.GetFiles())
                    {
                        file.Delete();
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    new CustomErrorsWindow("#777 Ошибка шрифтов.\nПерезагрузите ПК.") { Owner = MainWindow.Instance }.ShowDialog();
                    return;
                }
                MainViewModel.Instance.installGameAsync();
                MainViewModel.Instance.AppStatus = E_ApplicationStatus.eGameDownloading;
                SettingsWindowView.Instance.Close();

            });
            ReinstallLauncherCommand = new RelayCommand(o =>
            {
                using (WebClient wc = new WebClient())
                {
                    // Downloads the launcher from launcher_url to launcher.tmp in the application
                    // folder. Update_DownloadCompleted performs the swap when the download ends.
                    wc.DownloadFileAsync(new Uri(_launcherModel.launcher_url), AppDomain.CurrentDomain.BaseDirectory + "/launcher.tmp");
                    wc.DownloadFileCompleted += new AsyncCompletedEventHandler(Update_DownloadCompleted);
                    wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(Update_ProgressChanged);
                }
            });
        }

        /// <summary>
        /// Download progress is not shown in this window.
        /// </summary>
        private void Update_ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            
        }
        private void Update_DownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // On error or cancellation it shows error #13 and leaves all files untouched.
            if (e.Error != null || e.Cancelled)
            {
                new CustomErrorsWindow("#13 (download)") { Owner = MainWindow.Instance }.ShowDialog();
                return;
            }
            // The current executable is renamed to launcher.exe.old, and launcher.tmp takes its
            // name. The new build is then started and this instance shuts down. UpdaterViewModel
            // deletes launcher.exe.old on the next start.
            File.Move(AppDomain.CurrentDomain.BaseDirectory + "/" + _launcherModel.launcher_name_exe + ".exe", AppDomain.CurrentDomain.BaseDirectory + "/launcher.exe.old");
            File.Move(AppDomain.CurrentDomain.BaseDirectory + "/launcher.tmp", AppDomain.CurrentDomain.BaseDirectory + _launcherModel.launcher_name_exe + ".exe");
            System.Diagnostics.Process.Start(AppDomain.CurrentDomain.BaseDirectory + _launcherModel.launcher_name_exe + ".exe");
            System.Windows.Application.Current.Shutdown();
        }
    }
}
