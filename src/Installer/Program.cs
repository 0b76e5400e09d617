/*
 * Build-time console tool that produces the installer. It can first pack every top-level file of a
 * chosen folder into data.bin through Entity. It then builds an MSI with WixSharp, wraps it in a
 * Burn bundle together with the .NET 4 web prerequisite, and names this assembly as the bundle's
 * managed UI. At the end it deletes the intermediate MSI.
 */
using System;
using System.Collections.Generic;
using WixSharp;
using WixSharp.Bootstrapper;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Garvebex.API;

namespace Installer
{
    class Program
    {
        static void Main()
        {
            Console.Write("Enter Save PATH:");
            string path = Console.ReadLine();
            if(!String.IsNullOrEmpty(path))
               SaveDataPack(path);
            
            string msiPath = BuildMsi();

            string ProductName = "Garvebex Installer";
            var chain = new ChainItem[]
            {         
                new PackageGroupRef("NetFx40Web"),
                new MsiPackage(msiPath) {  Id="Bilcov1PackageId",  Vital = true , EnableFeatureSelection = true }
            };
            var bootstrapper = new Bundle(ProductName, chain);
            bootstrapper.Version = new Version("1.1.0.1");
            bootstrapper.UpgradeCode = new Guid("1B7F8EBF-5A28-4D86-911F-2B519F34B33E");
            // "%this%" names the running assembly as the managed bootstrapper UI carried by the
            // bundle.
            bootstrapper.Application = new ManagedBootstrapperApplication("%this%");

            bootstrapper.IconFile = "favicon.ico";
            bootstrapper.PreserveTempFiles = true;
            bootstrapper.Build("Garvebex_Installer.exe");
            // The MSI is deleted only once Build has embedded it in the bundle executable.
            System.IO.File.Delete(msiPath);
            Console.WriteLine("Press enter key for exit");
            Console.ReadLine();
        }

        static string BuildMsi(bool updateis = false)
        {
            var project = new Project
            {
                Name = "GARVEBEX Installer",
                InstallScope = InstallScope.perMachine
            };
            return project.BuildMsi();
        }

        static Version GetVersionExe()
        {
            FileVersionInfo version = FileVersionInfo.GetVersionInfo(Path.Combine("Source","Garvebex.exe"));
            return new Version(version.FileVersion);
        }

        static void SaveDataPack(String path)
        {
            // A missing folder is skipped silently and no data.bin is written. Only files directly
            // in the folder are packed, and each is read fully into memory.
            if (!Directory.Exists(path)) return;

            Entity data = new Entity();
            List<Entity> items = new List<Entity>();
            
            foreach (string file in Directory.GetFiles(path) )
            {
                FileInfo fsFile =new FileInfo(file);

                Entity entFile = new Entity();
                entFile.Set("Name", fsFile.Name);
                entFile.Set("Data", System.IO.File.ReadAllBytes(fsFile.FullName));                

                items.Add(entFile);
            }
            
            data.Set("Items", items);
            // Written relative to the current directory, as a GZip-compressed Entity whose "Items"
            // is a list of entities holding Name and Data bytes.
            System.IO.File.WriteAllBytes("data.bin", Entity.toByteArray(data));
        }
    }
}
