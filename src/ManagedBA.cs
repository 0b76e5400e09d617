/*
 * Bootstrapper UI that shows MainWindow modally and, once it closes, ends the engine with exit
 * code 0.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Threading;

public class ManagedBA: BootstrapperApplication
{
    public static Dispatcher BootstrapperDispatcher { get; private set; }

    protected override void Run()
    {
        Installer.MainWindow mw = new Installer.MainWindow(this);
        mw.ShowDialog();
        this.Engine.Quit(0);
    }
}
