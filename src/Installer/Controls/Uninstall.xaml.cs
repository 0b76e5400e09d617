/*
 * Drives the uninstall page. The control binds the shared MainViewModel, sets its Title, and
 * passes removal to the model's UninstallExecute. It offers no next or back navigation of its own.
 */
using Installer.Models;
using System.Windows;
using System.Windows.Controls;

namespace Installer.Controls
{
    /// <summary>
    /// Interaction logic for Uninstall.xaml
    /// </summary>
    public partial class Uninstall : UserControl
    {
        public Uninstall(MainViewModel model)
        {
            InitializeComponent();
            DataContext = model;
            model.Title = "Удаление GARVEBEX Installer";
            Loaded += Uninstall_Loaded;
        }

        public Uninstall() : this(null)
        {
        }

        void Uninstall_Loaded(object sender, RoutedEventArgs e)
        {
        }        

        /// <summary>
        /// This requires DataContext to still hold the MainViewModel given to the constructor.
        /// </summary>
        private void _uninstall(object sender, RoutedEventArgs e)
        {
            (DataContext as MainViewModel).UninstallExecute();

        }
    }
}
