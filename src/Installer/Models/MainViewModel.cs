/*
 * View model for the installer UI, holding bindable flags, texts, the wizard page and the Burn
 * engine hooks. Init subscribes to engine events. Detection then reports the package state to
 * OnDetectPackageComplete, which sets InstallEnabled, UninstallEnabled and StatusText, and
 * CurrentState uses UninstallEnabled to choose the page. Install does not use the engine: it
 * downloads web.zip with WebClient to a path that a dialog or InstallPath supplies. Uninstall runs
 * the engine chain Plan, then OnPlanComplete calling Apply, then OnApplyComplete.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;

namespace Installer.Models
{
    public class MainViewModel : INotifyPropertyChanged
    {
   

        /// <summary>
        /// Read from app settings with no change notification, so a binding sees the value present
        /// at load.
        /// </summary>
        public string ImageBase64
        {
            get { return Installer.Properties.Settings.Default.ImageGarvebex; }
        }

        private bool installEnabled;
        private bool uninstallEnabled;
        private bool isBusy;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private string _statusText = String.Empty;
        private string _progressStatusText = String.Empty;
        private string _versionText = String.Empty;

        public MainViewModel()
        {
        }

        public MainViewModel(BootstrapperApplication bootstrapper)
        {
            Init(bootstrapper);
            Bootstrapper.Engine.Detect();
        }

        /// <summary>
        /// Subscribes to the events each time it is called, so calling it twice on one instance
        /// runs every handler twice. Bootstrapper must be set here before any Engine call.
        /// </summary>
        public void Init(BootstrapperApplication bootstrapper)
        {
            IsBusy = false;

            Bootstrapper = bootstrapper;
            Bootstrapper.ApplyComplete += OnApplyComplete;
            Bootstrapper.DetectPackageComplete += OnDetectPackageComplete;
            Bootstrapper.PlanComplete += OnPlanComplete;

            Bootstrapper.ExecuteProgress += Bootstrapper_ExecuteProgress;
            Bootstrapper.ExecuteMsiMessage += Bootstrapper_ExecuteMsiMessage;
            Bootstrapper.DetectRelatedMsiPackage += Bootstrapper_DetectRelatedMsiPackage;

            // Placeholder version text, replaced when detection reports a related MSI package.
            VersionText = "1.0.2";
        }

        void Bootstrapper_DetectRelatedMsiPackage(object sender, DetectRelatedMsiPackageEventArgs e)
        {
            // Shows the version of the related installed package that the engine found.
            VersionText=e.Version.ToString();
        }

        void Bootstrapper_ExecuteMsiMessage(object sender, ExecuteMsiMessageEventArgs e)
        {
            ProgressStatusText = e.Message;
        }

        void Bootstrapper_ExecuteProgress(object sender, ExecuteProgressEventArgs e)
        {
        }

        public bool InstallEnabled
        {
            get { return installEnabled; }
            set
            {
                installEnabled = value;
                OnPropertyChanged("InstallEnabled");
            }
        }

        public bool UninstallEnabled
        {
            get { return uninstallEnabled; }
            set
            {
                uninstallEnabled = value;
                OnPropertyChanged("UninstallEnabled");
            }
        }

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public string StatusText
        {
            get { return _statusText; }
            set
            {
                _statusText = value;
                OnPropertyChanged("StatusText");
            }
        }

        public string ProgressStatusText
        {
            get { return _progressStatusText; }
            set
            {
                _progressStatusText = value;
                OnPropertyChanged("ProgressStatusText");
            }
        }

        public string VersionText
        {
            get { return _versionText; }
            set
            {
                _versionText = value;
                OnPropertyChanged("VersionText");
            }
        }

        private string _title = String.Empty;
        private object _current;
        /// <summary>
        /// Defaults to a GARVEBEX folder under Program Files, for example C:\Program
        /// Files\GARVEBEX.
        /// </summary>
        private string _installPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "GARVEBEX");

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// The wizard page on screen, shown by MainView's ContentControl.
        /// </summary>
        public object Current
        {
            get { return _current; }
            set
            {
                _current = value;
                OnPropertyChanged("Current");
            }
        }

        public string InstallPath
        {
            get { return _installPath; }
            set
            {
                _installPath = value;
                OnPropertyChanged("InstallPath");
            }
        }

        public BootstrapperApplication Bootstrapper { get; set; }

        /// <summary>
        /// Opens the wizard on the page for the detected state.
        /// </summary>
        public void CurrentState()
        {
            // UninstallEnabled is true only after detection saw the package as Present, so the
            // page depends on detection having reported by this point.
            if (UninstallEnabled)
                Current = new Installer.Controls.Uninstall(this);
            else
                Current = new Installer.Controls.Welcome(this);
        }

        public void InstallExecute()
        {
            Install(() =>
            {
                Microsoft.Win32.SaveFileDialog saveWindow = new Microsoft.Win32.SaveFileDialog();
                saveWindow.Filter = "ZIP|*.zip";
                saveWindow.FileName = "web.zip";
                var res=saveWindow.ShowDialog();
                // A cancelled or closed dialog gives null, which Install treats as "no download".
                return res.HasValue && res.Value ? saveWindow.FileName : null;
            });
        }

        /// <summary>
        /// The wizard's install: web.zip goes into InstallPath, created when missing.
        /// </summary>
        public void InstallToPathExecute()
        {
            // CreateDirectory succeeds when the folder already exists and returns its full path.
            Install(() => Path.Combine(Directory.CreateDirectory(InstallPath).FullName, "web.zip"));
        }

        /// <summary>
        /// The caller gets control back at the first await, so the UI stays responsive while the
        /// download runs. Because the method is async void, errors can reach no caller and are
        /// handled only in the catch here.
        /// </summary>
        private async void Install(Func<string> fileName)
        {
            IsBusy = true;
            InstallEnabled = false;

            try
            {
                string target = fileName();
                // A null target skips the download but still falls through to the completed state
                // below.
                if (target != null)
                {
                    System.Net.WebClient client = new System.Net.WebClient();
                    await client.DownloadFileTaskAsync("https://downloads.example/web.zip", target);
                }
            }
            catch (Exception ex)
            {
                // On failure, Install is re-enabled so the user can retry, and the exception
                // message is shown.
                IsBusy = false;
                InstallEnabled = true;
                StatusText = "Ошибка установки: " + ex.Message;
                return;
            }


            // The code after the await resumes on the UI thread's context, so setting the bound
            // properties is allowed here.
            IsBusy = false;
            InstallEnabled = false;
            UninstallEnabled = false;
            StatusText = "Операция завершена";

        }

        public void UninstallExecute()
        {
            IsBusy = true;
            UninstallEnabled = false;
            // Only planning starts here. OnPlanComplete then triggers Apply, and OnApplyComplete
            // resets IsBusy.
            Bootstrapper.Engine.Plan(LaunchAction.Uninstall);
        }

        public void ExitExecute()
        {
        }

        private void OnApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            IsBusy = false;
            InstallEnabled = false;
            UninstallEnabled = false;
            // Negative HRESULTs are shown as eight hex digits, for example -2147467259 becomes
            // "Ошибка: 0x80004005".
            StatusText = e.Status >= 0 ? "Операция завершена" : "Ошибка: 0x" + e.Status.ToString("X8");
        }

        private void OnDetectPackageComplete(object sender, DetectPackageCompleteEventArgs e)
        {
            // The id must match the MsiPackage Id in Program's bundle chain, or the install and
            // uninstall buttons never get enabled.
            if (e.PackageId == "Bilcov1PackageId")
            {
                // Absent enables install only, and Present enables both. Other states leave the
                // flags as they were.
                if (e.State == PackageState.Absent)
                {
                    InstallEnabled = true;
                    StatusText = "Установка GARVEBEX на ваш компьютер";
                }
                else if (e.State == PackageState.Present)
                {
                    InstallEnabled = true;
                    UninstallEnabled = true;               
                    StatusText = "Удаление GARVEBEX";
                }
            }
        }

        private void OnPlanComplete(object sender, PlanCompleteEventArgs e)
        {
             // A negative plan status ends the chain here: Apply is not called, so OnApplyComplete
             // never runs and IsBusy stays true.
             if (e.Status >= 0)
                 Bootstrapper.Engine.Apply(System.IntPtr.Zero);
        }
    }
}
