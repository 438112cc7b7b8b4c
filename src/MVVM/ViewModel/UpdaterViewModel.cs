/*
 * Drives the startup screen. It loads the local settings, asks the launcher API for this
 * launcher's configuration, and then either moves on to the main view or downloads and installs a
 * new launcher build. Control runs from the constructor to setView, then getLauncherInformation,
 * then checkVersion, and for an update on to the WebClient progress and completion handlers. The
 * API response is kept in launcherModel and read by every later step. Missing settings, no usable
 * API response, or a failed download or file swap each end the application after a
 * CustomErrorsWindow.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using launcher.Core;
using launcher.Core.Logger;
using System.Windows;

using launcher.MVVM.View;
using System.Net.Http;
using launcher.MVVM.Model;

namespace launcher.MVVM.ViewModel
{
    internal class UpdaterViewModel : ObservableObject
    {
        private double _loadingUpdateProgress;
        /// <summary>
        /// Loaded once in the constructor; checkVersion reads the stored version from it and the
        /// completion handler updates that version.
        /// </summary>
        GameSettingsModel gameSettingsModel;
        /// <summary>
        /// Null until getLauncherInformation deserialises the API response.
        /// </summary>
        LauncherModel launcherModel;
        private string _projectLogo;
        private string _launcherLogoIcon;

        public string LoadingUpdateText
        {
            get { return _loadingUpdateText; }
            set { _loadingUpdateText = value; NotifyPropertyChanged("LoadingUpdateText"); }
        }
        public double LoadingUpdateProgress
        {
            get { return _loadingUpdateProgress; }
            set { _loadingUpdateProgress = value; NotifyPropertyChanged("LoadingUpdateProgress"); }
        }

        /// <summary>
        /// Initial status text, shown until checkVersion changes it.
        /// </summary>
        private string _loadingUpdateText = "Проверка обновлений..";

        public UpdaterViewModel()
        {
            try
            {
                // The application requires settings.json in its folder; the logs folder is created
                // first when it is absent.
                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "/settings.json"))
                {
                    if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "/logs"))
                    {
                        Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "/logs");
                    }
                    gameSettingsModel = GameSettingsModel.getGameSettings();
                    setView();
                }
                else
                {
                    showError(ErrorCodes.E_LAUNCHER_SETTINGS);
                    // Without settings it shows E_LAUNCHER_SETTINGS and shuts down.
                    System.Windows.Application.Current.Shutdown();
                }
            }
            catch (Exception ex)
            {
                // Catches exceptions thrown before setView's first await, such as from
                // getGameSettings. Because setView is async void, failures after that point do not
                // reach this catch.
                MessageBox.Show(ex.Message);
            }
        }
        private async void setView()
        {
            await getLauncherInformation();
            // getLauncherInformation reports its own errors, and an exception before assignment
            // leaves launcherModel null, which ends startup here.
            if (launcherModel == null)
            {
                System.Windows.Application.Current.Shutdown();
                return;
            }
            checkVersion();
        }
        /// <summary>
        /// LauncherID holds Base64 of a UTF-8 string, and the second '_'-separated part is
        /// returned; for example, the text "abc_42_x" yields "42". Invalid Base64 or a text with no
        /// underscore shows E_LAUNCHER_ID and returns null.
        /// </summary>
        private string getLauncherID()
        {
            try
            {
                var bytes_hash = Convert.FromBase64String(gameSettingsModel.LauncherID);
                return Encoding.UTF8.GetString(bytes_hash).Split('_')[1];
            }
            catch
            {
                showError(ErrorCodes.E_LAUNCHER_ID);
                return null;
            }
        }

        private async Task getLauncherInformation()
        {
            try
            {
                // The ID is appended directly to LauncherApiURL, and a null ID concatenates as an
                // empty string.
                string GET_URL = gameSettingsModel.LauncherApiURL + getLauncherID();
                HttpClient httpClient = new HttpClient();
                // Sends a POST with no body; whatever the status code, the response body is
                // deserialised as LauncherModel.
                var response = await httpClient.PostAsync(new Uri(GET_URL), null);
                string json_data = await response.Content.ReadAsStringAsync();
                launcherModel = JsonConvert.DeserializeObject<LauncherModel>(json_data);
                // An empty launcher_logo falls back to the bundled dark logo. Otherwise the logo
                // URL is also loaded as the main window icon.
                if (string.IsNullOrEmpty(launcherModel.launcher_logo))
                {
                    ProjectLogo = "/launcher;component/Assets/logo-dark.png";
                }
                else
                {
                    ProjectLogo = launcherModel.launcher_logo;
                    App.Current.MainWindow.Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri(launcherModel.launcher_logo));
                }

                Logger.WriteLog("Информация с сервера получена", "api_info");
            }
            catch
            {
                // If the failure happens after launcherModel is assigned, for example while
                // loading the icon, launcherModel stays set and startup continues after this
                // error.
                showError(ErrorCodes.E_LAUNCHER_API);
                Logger.WriteLog("Ошибка получения API", ErrorCodes.E_LAUNCHER_API);
            }
        }
        public string ProjectLogo
        {
            get { return _projectLogo; }
            set { _projectLogo = value; NotifyPropertyChanged("ProjectLogo"); }
        }
        public string LauncherWindowIcon
        {
            get { return _launcherLogoIcon; }
            set { _launcherLogoIcon = value; }
        }

        private async void checkVersion()
        {
            // The versions are compared by exact string equality. Any difference, newer or older,
            // triggers a download.
            if (launcherModel.launcher_version.Equals(gameSettingsModel.LauncherVersion))
            {
                LoadingUpdateText = "Проверка версии..";
                if (launcherModel.status == "false")
                {
                    showError("Истек срок подписки");
                    Logger.WriteLog("Закончилась подписка", "status");
                    System.Windows.Application.Current.Shutdown();
                }
                Logger.WriteLog("Обновления не требуются", "Version");
                // Removes the backup that a previous self-update left behind.
                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "/launcher.exe.old"))
                {
                    File.Delete(AppDomain.CurrentDomain.BaseDirectory + "/launcher.exe.old");
                }
                await Task.Delay(1000);
                // After a one-second pause, the main window switches to MainViewModel through the
                // static MainWindowSelf.
                MainWindowViewModel.MainWindowSelf.CurrentView = new MainViewModel();
                LoadingUpdateText = "Проверка версии...";
            }
            else
            {
                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "/launcher.exe.old"))
                {
                    File.Delete(AppDomain.CurrentDomain.BaseDirectory + "/launcher.exe.old");
                }
                using (WebClient wc = new WebClient())
                {
                    Logger.WriteLog("Подготовка к скачиванию", "app_update_start");
                    // The download runs asynchronously, and Update_DownloadCompleted carries out
                    // the rest of the update.
                    wc.DownloadFileAsync(new Uri(launcherModel.launcher_url), AppDomain.CurrentDomain.BaseDirectory + "/launcher.tmp");
                    wc.DownloadFileCompleted += new AsyncCompletedEventHandler(Update_DownloadCompleted);
                    wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(Update_ProgressChanged);
                }
            }
        }

        private void Update_ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // ProgressPercentage is 0 to 100; for example, 45 sets the bar to 45 and puts "45%" in
            // the status text.
            LoadingUpdateProgress = e.ProgressPercentage;
            LoadingUpdateText = $"Обновление.. {e.ProgressPercentage}%";
        }

        private void Update_DownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                showError("#13 (download)");
                Logger.WriteLog("Ошибка при обновлении, код #13", "update_error");
                System.Windows.Application.Current.Shutdown();
                return;
            }
            // The running executable is first moved to launcher.exe.old so that its name becomes
            // free for the new build.
            File.Move(System.Windows.Application.ResourceAssembly.Location, AppDomain.CurrentDomain.BaseDirectory + "/launcher.exe.old");
            try
            {
                File.Move(AppDomain.CurrentDomain.BaseDirectory + "/launcher.tmp", AppDomain.CurrentDomain.BaseDirectory + launcherModel.launcher_name_exe + ".exe");
            }
            catch
            {
                // If the new file cannot be put in place, the old executable is moved back and the
                // application exits, leaving the installed launcher as it was.
                showError("#13 (move exe)");
                Logger.WriteLog("Ошибка при обновлении, код #13", "update_error");
                File.Move(AppDomain.CurrentDomain.BaseDirectory + "/launcher.exe.old", System.Windows.Application.ResourceAssembly.Location);
                System.Windows.Application.Current.Shutdown();
                return;
            }

            // The new version is saved only after the swap succeeds, so the next start takes the
            // no-update path.
            gameSettingsModel.LauncherVersion = launcherModel.launcher_version;
            GameSettingsModel.saveGameSettings(gameSettingsModel);
            try
            {
                Process.Start(AppDomain.CurrentDomain.BaseDirectory + launcherModel.launcher_name_exe + ".exe");
                Logger.WriteLog("Обновление лаунчера успешно", "update_ok");
            }
            catch
            {
                // A start failure is reported, but the version stays saved and the application
                // still shuts down below.
                showError("#12 (start exe)");
                Logger.WriteLog("Ошибка запуска файла, код #12", "app_start");
            }
            
            System.Windows.Application.Current.Shutdown();
        }


        private void showError(string error_code)
        {
            // Shows a modal error window centred on screen and owned by MainWindow.Instance; the
            // caller is blocked until it closes.
            new CustomErrorsWindow(error_code) { WindowStartupLocation = WindowStartupLocation.CenterScreen, Owner = MainWindow.Instance }.ShowDialog();
        }
    }
}
