/*
 * Runs the built Installer.exe under mono in a fresh temp folder, answers its prompt on standard
 * input, and inspects what it leaves there. With a two-file source folder, data.bin must read back
 * through Entity.toClass with each file's name and exact bytes, and the bundle authoring must be
 * written. With an empty answer, only the authoring appears.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Garvebex.API;
using Xunit;

namespace Installer.Tests
{
    public class BuildToolTests
    {
        /// <summary>
        /// Sends the answer and then an empty line, and requires exit code 0 and the "Press enter
        /// key for exit" text in standard output.
        /// </summary>
        static void RunTool(string folder, string answer)
        {
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Installer.exe") + "\"");
            psi.WorkingDirectory = folder;
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            using (Process tool = Process.Start(psi))
            {
                tool.StandardInput.WriteLine(answer);
                tool.StandardInput.WriteLine();
                string output = tool.StandardOutput.ReadToEnd();
                tool.WaitForExit();
                Assert.Equal(0, tool.ExitCode);
                Assert.Contains("Press enter key for exit", output);
            }
        }

        static string NewFolder()
        {
            // A new GUID in "N" format (32 hex digits, no dashes) gives each call its own empty
            // folder under the temp path.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        }

        [Fact]
        public void PacksTheFolderAndBuildsTheBundle()
        {
            string source = NewFolder();
            // Zero bytes, 255 and a CR LF pair are included, so any text or encoding conversion of
            // the data would fail the byte-for-byte check below.
            byte[] binary = { 0, 1, 2, 255, 254, 0, 13, 10 };
            File.WriteAllText(Path.Combine(source, "readme.txt"), "GARVEBEX");
            File.WriteAllBytes(Path.Combine(source, "data.dat"), binary);
            string work = NewFolder();

            RunTool(work, source);

            Entity pack = Entity.toClass(File.ReadAllBytes(Path.Combine(work, "data.bin")));
            var items = pack.Get<List<Entity>>("Items");
            Assert.Equal(2, items.Count);
            Entity text = items.Find(i => i.Get<string>("Name") == "readme.txt");
            Entity data = items.Find(i => i.Get<string>("Name") == "data.dat");
            Assert.Equal("GARVEBEX", System.Text.Encoding.UTF8.GetString(text.Get<byte[]>("Data")));
            Assert.Equal(binary, data.Get<byte[]>("Data"));

            // Burn cannot link the bundle here, so the .wxs authoring is what is checked, for the
            // package ids, the version and the MSI it references.
            string bundle = File.ReadAllText(Path.Combine(work, "Garvebex_Installer.wxs"));
            Assert.Contains("Id=\"Bilcov1PackageId\"", bundle);
            Assert.Contains("Id=\"NetFx40Web\"", bundle);
            Assert.Contains("Version=\"1.1.0.1\"", bundle);
            Assert.Contains("GARVEBEX Installer.msi", bundle);
            // The MSI's name appears in the authoring, but the tool must not leave that MSI in its
            // working folder.
            Assert.False(File.Exists(Path.Combine(work, "GARVEBEX Installer.msi")));

            string empty = NewFolder();
            RunTool(empty, "");
            Assert.False(File.Exists(Path.Combine(empty, "data.bin")));
            Assert.True(File.Exists(Path.Combine(empty, "Garvebex_Installer.wxs")));
            foreach (string folder in new[] { source, work, empty })
                Directory.Delete(folder, true);
        }
    }
}
