/*
 * Checks Entity's dynamic members and hash, then drives MainViewModel through BurnEngine. Detected
 * seeds the engine with one package state, gets the bootstrapper application from the factory,
 * links it back to the engine and wraps it in a view model. The main test follows an absent
 * package through failed installs and a present one through a completed uninstall.
 */
using System;
using System.IO;
using System.Threading;
using Burn;
using Garvebex.API;
using Installer.Models;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace Installer.Tests
{
    public class ModelTests
    {
        [Fact]
        public void EntityDynamicMembersAndHash()
        {
            dynamic entity = new Entity();
            entity.Name = "garvebex";
            Entity bag = entity;
            Assert.True(bag.Has("Name"));
            Assert.Equal("garvebex", bag.Get<string>("Name"));

            string before = bag.GetHash();
            // Setting a member named "hash" leaves GetHash unchanged, so that member is kept out
            // of its own hash.
            bag.Set("hash", "x");
            Assert.Equal(before, bag.GetHash());
            Assert.Contains("[Name", before);
        }

        static MainViewModel Detected(PackageState state)
        {
            var engine = new BurnEngine();
            engine.Packages["Bilcov1PackageId"] = state;
            var command = new Command();
            IBootstrapperApplication ba = new BootstrapperApplicationFactory().Create(engine, ref command);
            Assert.Equal("Installer.BootstrapperManager", ba.GetType().FullName);
            // Detect, Plan and Apply call Application directly, so it must be set before the view
            // model starts them.
            engine.Application = ba;
            return new MainViewModel((BootstrapperApplication)ba);
        }

        [Fact]
        public void WindowModelFollowsDetectPlanAndApply()
        {
            MainViewModel absent = Detected(PackageState.Absent);
            Assert.True(absent.InstallEnabled);
            Assert.False(absent.UninstallEnabled);
            Assert.Equal("Установка GARVEBEX на ваш компьютер", absent.StatusText);

            absent.InstallPath = "";
            absent.InstallToPathExecute();
            Assert.StartsWith("Ошибка установки", absent.StatusText);

            absent.InstallPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            absent.InstallToPathExecute();
            // A fresh path still ends in an install error with this engine; the test waits up to
            // 60 seconds for the background work to clear IsBusy.
            Assert.True(SpinWait.SpinUntil(() => !absent.IsBusy, 60000));
            Assert.True(absent.InstallEnabled);
            Assert.StartsWith("Ошибка установки", absent.StatusText);
            Directory.Delete(absent.InstallPath, true);

            MainViewModel present = Detected(PackageState.Present);
            Assert.True(present.UninstallEnabled);
            Assert.Equal("Удаление GARVEBEX", present.StatusText);

            // With this engine uninstall completes during the call itself, so IsBusy is already
            // false afterwards.
            present.UninstallExecute();
            Assert.False(present.IsBusy);
            Assert.False(present.UninstallEnabled);
            Assert.Equal("Операция завершена", present.StatusText);
        }
    }
}
