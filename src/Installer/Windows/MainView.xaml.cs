using System.Windows;
using System.Windows.Controls;

namespace Installer.Windows
{
    /// <summary>
    /// Логика взаимодействия для MainView.xaml
    /// </summary>
    public partial class MainView : Window
    {
        /// <summary>
        /// BootstrapperManager casts the DataContext to MainViewModel right after construction.
        /// </summary>
        public MainView()
        {
            InitializeComponent();
        }
    }
}
