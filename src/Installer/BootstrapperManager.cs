/*
 * Entry point for the Burn bootstrapper UI. It first makes sure the process runs elevated,
 * restarting itself through the UAC "runas" verb when needed. It then opens MainView, hands the
 * engine to its view model, starts detection and picks the first page. A WPF dispatcher loop is
 * run on this thread until the window closes, and only after that does it tell the engine to quit.
 */
using System;
using System.Windows.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Installer.Windows;
using Installer.Models;
using System.Diagnostics;
using System.Security.Principal;
using System.Windows.Forms;

[assembly: BootstrapperApplication(typeof(Installer.BootstrapperManager))]

namespace Installer
{
    class BootstrapperManager : BootstrapperApplication
    {
        public static Dispatcher BootstrapperDispatcher { get; private set; }

        protected override void Run()
        {
            // If elevation is missing and the relaunch starts, this instance has already called
            // Quit and stops here. If the relaunch fails, for example because UAC was declined, it
            // carries on without elevation.
            if (IsAdmin() == false && RestartAsAdmin()) return;

            this.Engine.Log(LogLevel.Verbose, "Launching installer");
            BootstrapperDispatcher = Dispatcher.CurrentDispatcher;

            // Relies on MainView's XAML setting DataContext to a MainViewModel. Otherwise the "as"
            // casts give null and the calls below throw.
            MainView window = new MainView();
            (window.DataContext as MainViewModel).Init(this);
            (window.DataContext as MainViewModel).Bootstrapper.Engine.Detect();
            (window.DataContext as MainViewModel).CurrentState();
           
            
            // Shutting down the dispatcher is what lets Dispatcher.Run below return, so closing
            // the window leads to Engine.Quit.
            window.Closed += (sender, e) => BootstrapperDispatcher.InvokeShutdown();
            window.Show();
            
            Dispatcher.Run();

            this.Engine.Quit(0);
        }

        private bool RestartAsAdmin()
        {
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.UseShellExecute = true;
            psi.WorkingDirectory = Environment.CurrentDirectory;
            psi.FileName = Application.ExecutablePath;
            // "runas" with UseShellExecute asks Windows to start the same executable with
            // administrator rights.
            psi.Verb = "runas";
            try
            {
                Process.Start(psi);
                this.Engine.Quit(0);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool IsAdmin()
        {
            WindowsIdentity id = WindowsIdentity.GetCurrent();
            WindowsPrincipal p = new WindowsPrincipal(id);
            return p.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
