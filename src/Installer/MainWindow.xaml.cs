/*
 * Code-behind for a window that creates its own MainViewModel from the bootstrapper and sets it as
 * DataContext. The install and uninstall click handlers forward to it, and a mouse handler opens
 * the license text in a modal LicenseWindow.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Installer.Windows;
using Installer.Models;

namespace Installer
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        MainViewModel viewModel;
        public MainWindow(BootstrapperApplication bootstrapper)
        {
            InitializeComponent();
            // This constructor both subscribes to engine events and starts detection, so the
            // buttons' enabled state arrives through the detect callbacks.
            viewModel = new MainViewModel(bootstrapper);
            this.DataContext = viewModel; 
        }

        void _install(object sender, RoutedEventArgs e)
        {
            viewModel.InstallExecute();
        }

        void _uninstall(object sender, RoutedEventArgs e)
        {
            viewModel.UninstallExecute();
        }

        void _exit(object sender, RoutedEventArgs e)
        {
            Close();
        }

        void _open_lic(object sender, MouseButtonEventArgs e)
        {
            Windows.LicenseWindow window = new Windows.LicenseWindow();
            window.ShowDialog();
        }
    }
}
