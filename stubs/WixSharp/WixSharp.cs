// Stand-in for WixSharp, which no package registry serves: only the members that
// src/Installer/Program.cs uses. Project.BuildMsi builds a real MSI with Debian's wixl;
// Bundle.Build writes the bundle's WiX authoring, since Burn links the .exe only on Windows.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace WixSharp
{
    public enum InstallScope
    {
        perMachine,
        perUser
    }

    public class Project
    {
        internal static readonly XNamespace Wix = "http://schemas.microsoft.com/wix/2006/wi";

        public string Name { get; set; }
        public InstallScope InstallScope { get; set; }

        /// <summary>
        /// Builds "Name.msi" in the current folder with wixl and returns its full path.
        /// </summary>
        public string BuildMsi()
        {
            string msi = Path.GetFullPath(Name + ".msi");
            string wxs = Path.GetTempFileName();
            Guid upgradeCode = new Guid(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(Name)));
            new XDocument(new XElement(Wix + "Wix",
                new XElement(Wix + "Product",
                    new XAttribute("Id", "*"), new XAttribute("Name", Name), new XAttribute("Language", "1033"),
                    new XAttribute("Version", "1.0.0.0"), new XAttribute("Manufacturer", Name),
                    new XAttribute("UpgradeCode", upgradeCode),
                    new XElement(Wix + "Package", new XAttribute("InstallScope", InstallScope)),
                    new XElement(Wix + "Feature", new XAttribute("Id", "Complete"), new XAttribute("Level", "1"))))).Save(wxs);
            try
            {
                var psi = new ProcessStartInfo("wixl", "-o \"" + msi + "\" \"" + wxs + "\"");
                psi.UseShellExecute = false;
                psi.RedirectStandardError = true;
                using (Process wixl = Process.Start(psi))
                {
                    string errors = wixl.StandardError.ReadToEnd();
                    wixl.WaitForExit();
                    if (wixl.ExitCode != 0)
                        throw new InvalidOperationException("wixl failed: " + errors);
                }
            }
            finally
            {
                File.Delete(wxs);
            }
            return msi;
        }
    }
}

namespace WixSharp.Bootstrapper
{
    public abstract class ChainItem
    {
        internal abstract XElement ToXml();
    }

    public class PackageGroupRef : ChainItem
    {
        string id;

        public PackageGroupRef(string id)
        {
            this.id = id;
        }

        internal override XElement ToXml()
        {
            return new XElement(Project.Wix + "PackageGroupRef", new XAttribute("Id", id));
        }
    }

    public class MsiPackage : ChainItem
    {
        string msiPath;

        public MsiPackage(string msiPath)
        {
            this.msiPath = msiPath;
        }

        public string Id { get; set; }
        public bool Vital { get; set; }
        public bool EnableFeatureSelection { get; set; }

        internal override XElement ToXml()
        {
            return new XElement(Project.Wix + "MsiPackage", new XAttribute("Id", Id), new XAttribute("SourceFile", msiPath),
                new XAttribute("Vital", Vital ? "yes" : "no"),
                new XAttribute("EnableFeatureSelection", EnableFeatureSelection ? "yes" : "no"));
        }
    }

    public class ManagedBootstrapperApplication
    {
        /// <summary>
        /// The BA assembly's path; "%this%" stands for the running program's own assembly.
        /// </summary>
        public string AppAssembly { get; }

        public ManagedBootstrapperApplication(string appAssembly)
        {
            AppAssembly = appAssembly == "%this%" ? Assembly.GetEntryAssembly().Location : appAssembly;
        }
    }

    public class Bundle
    {
        string name;
        ChainItem[] chain;

        public Bundle(string name, params ChainItem[] chain)
        {
            this.name = name;
            this.chain = chain;
        }

        public Version Version { get; set; }
        public Guid UpgradeCode { get; set; }
        public ManagedBootstrapperApplication Application { get; set; }
        public string IconFile { get; set; }
        public bool PreserveTempFiles { get; set; }

        /// <summary>
        /// Writes the bundle's authoring beside outputFile, as outputFile with the .wxs extension.
        /// </summary>
        public void Build(string outputFile)
        {
            // Unlike WixSharp's Build, which produces the bundle .exe, this only saves the .wxs
            // authoring, and PreserveTempFiles is ignored.
            var chainXml = new XElement(Project.Wix + "Chain");
            foreach (ChainItem item in chain)
                chainXml.Add(item.ToXml());

            string wxs = Path.ChangeExtension(Path.GetFullPath(outputFile), ".wxs");
            new XDocument(new XElement(Project.Wix + "Wix",
                new XElement(Project.Wix + "Bundle",
                    new XAttribute("Name", name), new XAttribute("Version", Version), new XAttribute("UpgradeCode", UpgradeCode),
                    new XAttribute("IconSourceFile", Path.GetFullPath(IconFile)),
                    new XElement(Project.Wix + "BootstrapperApplicationRef", new XAttribute("Id", "ManagedBootstrapperApplicationHost"),
                        new XElement(Project.Wix + "Payload", new XAttribute("SourceFile", Application.AppAssembly))),
                    chainXml))).Save(wxs);
            Console.WriteLine("{0}: the bundle .exe needs Burn (WiX on Windows); its authoring is in {1}", outputFile, wxs);
        }
    }
}
