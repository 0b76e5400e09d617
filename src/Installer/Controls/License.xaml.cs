/*
 * Drives the license step of the wizard. The control binds the shared MainViewModel, sets its
 * Title, and on load fills _licenseLabel from the project resources. Next and back replace the
 * model's Current with InstallShield or Welcome, passing the same model along.
 */
using Installer.Models;
using System.Windows;
using System.Windows.Controls;

namespace Installer.Controls
{
    /// <summary>
    /// Interaction logic for License.xaml
    /// </summary>
    public partial class License : UserControl
    {
        public License(MainViewModel model)
        {
            InitializeComponent();
            DataContext = model;
            model.Title = "Лицензионное соглашение GARVEBEX Installer";
            Loaded += License_Loaded;
        }

        public License(): this(null)
        {

        }

        void License_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again whenever the control re-enters the visual tree, and each time
            // the label is refilled.
            _licenseLabel.Text = Properties.Resources.License;
        }

        private void _next(object sender, RoutedEventArgs e)
        {
            (DataContext as MainViewModel).Current = new InstallShield(DataContext as MainViewModel);
        }

        private void _back(object sender, RoutedEventArgs e)
        {
            (DataContext as MainViewModel).Current = new Welcome(DataContext as MainViewModel);
        }
    }
}
