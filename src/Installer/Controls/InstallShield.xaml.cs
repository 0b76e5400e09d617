/*
 * Drives the install step of the setup wizard. The control takes the shared MainViewModel as its
 * DataContext and sets the model's Title. Its buttons either start installation through the model,
 * let the user choose a target folder, or move the wizard by assigning a new page to the model's
 * Current. Back leads to License and next leads to Finish. Each page is built with the same model,
 * so InstallPath and other state carry over.
 */
using Installer.Models;
using System.Windows;
using System.Windows.Controls;

namespace Installer.Controls
{
    /// <summary>
    /// Interaction logic for InstallShield.xaml
    /// </summary>
    public partial class InstallShield : UserControl
    {
        public InstallShield(MainViewModel model)
        {
            InitializeComponent();
            DataContext = model;
            model.Title = "Установка GARVEBEX Installer";
            Loaded += InstallShield_Loaded;
        }

        public InstallShield() : this(null)
        {
        }

        void InstallShield_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Installation is left entirely to the model, and this page stays shown afterwards.
        /// </summary>
        private void _install(object sender, RoutedEventArgs e)
        {
            (DataContext as MainViewModel).InstallToPathExecute();

        }

        private void _next(object sender, RoutedEventArgs e)
        {
            (DataContext as MainViewModel).Current = new Finish(DataContext as MainViewModel);
        }

        private void _back(object sender, RoutedEventArgs e)
        {
            (DataContext as MainViewModel).Current = new License(DataContext as MainViewModel);
        }

        private void _folder(object sender, RoutedEventArgs e)
        {
            // The dialog opens at the current InstallPath, and only an OK result changes the path,
            // so Cancel keeps the old value.
            var f = new System.Windows.Forms.FolderBrowserDialog();
            f.SelectedPath = (DataContext as MainViewModel).InstallPath;
            f.ShowNewFolderButton = true;
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                (DataContext as MainViewModel).InstallPath = f.SelectedPath;
            }
        }
    }
}
