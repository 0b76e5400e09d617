// Plain stand-in for WiX's Burn engine, which runs only on Windows: it holds package ids with
// their states and talks to the bootstrapper application through IBootstrapperApplication, as
// Burn does, so that a BA can be detected, planned and applied here. It installs nothing.
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Burn
{
    public class BurnEngine : IBootstrapperEngine
    {
        public IDictionary<string, PackageState> Packages { get; } = new Dictionary<string, PackageState>();
        public IBootstrapperApplication Application { get; set; }
        public int? ExitCode { get; private set; }

        LaunchAction planned;

        public void Detect(IntPtr hwndParent)
        {
            // Detection runs synchronously here and reports every package with its stored state,
            // whereas Burn's Detect only starts detection and raises these callbacks later on its
            // own thread.
            Application.OnDetectBegin(false, Packages.Count);
            foreach (var package in Packages)
            {
                Application.OnDetectPackageBegin(package.Key);
                Application.OnDetectPackageComplete(package.Key, 0, package.Value);
            }
            Application.OnDetectComplete(0);
        }

        public void Plan(LaunchAction action)
        {
            planned = action;
            // No per-package plan callbacks are raised, unlike Burn, which reports each package
            // between these two events.
            Application.OnPlanBegin(Packages.Count);
            Application.OnPlanComplete(0);
        }

        /// <summary>
        /// Carries out the planned install or uninstall on every package.
        /// </summary>
        public void Apply(IntPtr hwndParent)
        {
            // Apply raises no cache or execute callbacks and installs nothing, only flipping each
            // stored state.
            Application.OnApplyBegin();
            foreach (string id in new List<string>(Packages.Keys))
            {
                if (planned == LaunchAction.Install)
                    Packages[id] = PackageState.Present;
                else if (planned == LaunchAction.Uninstall)
                    Packages[id] = PackageState.Absent;
            }
            Application.OnApplyComplete(0, ApplyRestart.None);
        }

        public void Log(LogLevel level, string wzMessage)
        {
            Console.WriteLine("[{0}] {1}", level, wzMessage);
        }

        public void Quit(int dwExitCode)
        {
            ExitCode = dwExitCode;
        }

        public void CloseSplashScreen()
        {
        }

        public void GetPackageCount(out int pcPackages)
        {
            pcPackages = Packages.Count;
        }

        public int Elevate(IntPtr hwndParent) { throw new NotSupportedException(); }
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotSupportedException(); }
        public void EvaluateCondition(string wzCondition, out bool pf) { throw new NotSupportedException(); }
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotSupportedException(); }
        public int GetVariableNumeric(string wzVariable, out long pllValue) { throw new NotSupportedException(); }
        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue) { throw new NotSupportedException(); }
        public int GetVariableVersion(string wzVariable, out long pqwValue) { throw new NotSupportedException(); }
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { throw new NotSupportedException(); }
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) { throw new NotSupportedException(); }
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) { throw new NotSupportedException(); }
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { throw new NotSupportedException(); }
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { throw new NotSupportedException(); }
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { throw new NotSupportedException(); }
        public void SetVariableNumeric(string wzVariable, long llValue) { throw new NotSupportedException(); }
        public void SetVariableString(string wzVariable, IntPtr wzValue) { throw new NotSupportedException(); }
        public void SetVariableVersion(string wzVariable, long qwValue) { throw new NotSupportedException(); }
    }
}
