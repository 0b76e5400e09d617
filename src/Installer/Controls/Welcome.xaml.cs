/*
 * Drives the first wizard page. The control binds the shared MainViewModel and sets its Title. Its
 * only button advances by setting the model's Current to a new License page built with the same
 * model.
 */
using Installer.Models;
using System.Windows;
using System.Windows.Controls;

namespace Installer.Controls
{
    /// <summary>
    /// Interaction logic for Welcome.xaml
    /// </summary>
    public partial class Welcome : UserControl
    {
        public Welcome(MainViewModel model)
        {
            InitializeComponent();
            DataContext = model;
            model.Title = "Приветствие GARVEBEX Installer";
        }

        public Welcome() : this(null)
        {

        }

        private void _next(object sender, RoutedEventArgs e)
        {
            (DataContext as MainViewModel).Current = new License(DataContext as MainViewModel);
        }
    }
}
