using Installer.Models;
using System.Windows;
using System.Windows.Controls;

namespace Installer.Controls
{
    /// <summary>
    /// Interaction logic for Finish.xaml
    /// </summary>
    public partial class Finish : UserControl
    {
        public Finish(MainViewModel model)
        {
            InitializeComponent();
            DataContext = model;
            model.Title = "Завершение GARVEBEX Installer";
        }

        /// <summary>
        /// Finish is the last step: closing the window ends the wizard.
        /// </summary>
        private void _finish(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }
    }
}
