/*
 * Modal window that shows the license agreement, taken from the localized resource string once the
 * window has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using Installer.Properties;

namespace Installer.Windows
{
    /// <summary>
    /// Логика взаимодействия для LicenseWindow.xaml
    /// </summary>
    public partial class LicenseWindow : Window
    {
        public LicenseWindow()
        {
            InitializeComponent();
            this.Loaded += LicenseWindow_Loaded;
        }

        void LicenseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            _licenseLabel.Text = Installer.Properties.Resources.License;
        }
    }
}
