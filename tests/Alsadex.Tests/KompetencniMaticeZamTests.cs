using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using KompetencniMatice.Models;
using KompetencniMatice.ViewModels;
using KompetencniMatice.ViewModels.ZamVM;
using Xunit;

namespace Alsadex.Tests
{
    /// <summary>
    /// KompetencniMatice's start page and the pages it opens, up to their first model call.
    /// </summary>
    public class KompetencniMaticeZamTests
    {
        [Fact]
        public void ZobrazenimOblastiSeOstatniSkryji()
        {
            ManazerZamViewModel manazer = new ManazerZamViewModel();
            // New areas are shown; the user has just checked the second one.
            OblastVyroby prvni = new OblastVyroby(), druha = new OblastVyroby();
            manazer.SeznamOblasti = new ObservableCollection<OblastVyroby> { prvni, druha };

            manazer.ZobrazitOblastCommand.Execute(druha);

            Assert.False(prvni.zobrazit);
            Assert.True(druha.zobrazit);
        }

        // The host's start page, not loaded yet.
        internal static ManazerZamViewModel Uvod(MainWindowViewModel host)
        {
            return (ManazerZamViewModel)typeof(MainWindowViewModel).GetField("_manazerZam", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host);
        }

        // The page has changed what the start page shows, so the host loads it again: NactiData
        // sets IsBusy before its first model call, which can't run here.
        internal static bool NactiSeZnovu(ManazerZamViewModel manazer)
        {
            return System.Threading.SpinWait.SpinUntil(() => manazer.IsBusy, 30000);
        }

        [Fact]
        public void NovyZamSeVraciDoSeznamuUvodniStranky()
        {
            MainWindowViewModel host = new MainWindowViewModel();
            host.NactiData();
            ManazerZamViewModel manazer = (ManazerZamViewModel)host.CurrentPageViewModel;
            // What SelectZam would have loaded.
            manazer.SeznamZam = new ObservableCollection<Zamestnanec>();
            KompetencniMatice.Properties.Settings.Default.idUseku = 3;
            manazer.NovyZamCommand.Execute(null);
            ZadaniZamViewModel zadani = Assert.IsType<ZadaniZamViewModel>(host.CurrentPageViewModel);

            // The event is static and every host of the test run hears it, so only this host's
            // handler is raised (what ZavriZadaniSeZam does after a successful insert).
            Delegate zpetSeZam = (Delegate)typeof(ZadaniZamViewModel).GetField("ZpetSeZam", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            zpetSeZam.GetInvocationList().Single(d => d.Target == host).DynamicInvoke(zadani.Zam);

            Assert.Same(zadani.Zam, Assert.Single(manazer.SeznamZam));
            Assert.Equal(3, zadani.Zam.idUseku);
            Assert.Same(manazer, host.CurrentPageViewModel);
        }
    
        [Fact]
        public void DetailSeVraciNaUvodniStranku()
        {
            MainWindowViewModel host = new MainWindowViewModel();
            ManazerZamViewModel manazer = Uvod(host);
            manazer.VybranyZam = new Zamestnanec { id = 7 };
            manazer.ZobrazitDetailCommand.Execute(null);
            DetailViewModel detail = Assert.IsType<DetailViewModel>(host.CurrentPageViewModel);

            detail.ZpetNaUvodCommand.Execute(null);

            Assert.Same(manazer, host.CurrentPageViewModel);
            Assert.True(NactiSeZnovu(manazer));
        }
    
        [Fact]
        public void DetailZamSeVraciNaUvodniStranku()
        {
            MainWindowViewModel host = new MainWindowViewModel();
            ManazerZamViewModel manazer = Uvod(host);
            manazer.VybranyZam = new Zamestnanec { id = 7 };
            manazer.ZobrazitDetailZamCommand.Execute(null);
            DetailZamViewModel detail = Assert.IsType<DetailZamViewModel>(host.CurrentPageViewModel);

            detail.ZpetNaUvodCommand.Execute(null);

            Assert.Same(manazer, host.CurrentPageViewModel);
            Assert.True(NactiSeZnovu(manazer));
        }
    
        [Fact]
        public void DetailZamEditujeJenAktualniUsek()
        {
            DetailZamViewModel detail = new DetailZamViewModel(new Zamestnanec { id = 7 });

            // The department button's CommandParameter is that department's id.
            detail.ZmenaUsekuCommand.Execute(5);
            Assert.False(detail.Editace);

            detail.ZmenaUsekuNaAktualniCommand.Execute(null);
            Assert.True(detail.Editace);
        }

        [Fact]
        public void DetailZamPoChybeNacitaniNeniZaneprazdnen()
        {
            // Without an employee the page loads nothing until Zam is set.
            DetailZamViewModel detail = new DetailZamViewModel(null);
            bool nacita = false;
            detail.PropertyChanged += (s, e) => { if (e.PropertyName == "IsBusy" && detail.IsBusy) nacita = true; };

            // The load task's first model call throws here, as a failed query would.
            detail.Zam = new Zamestnanec { id = 7 };

            Assert.True(System.Threading.SpinWait.SpinUntil(() => nacita, 30000));
            Assert.True(System.Threading.SpinWait.SpinUntil(() => !detail.IsBusy, 30000));
        }
    }
}
