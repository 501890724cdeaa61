/*
 * Tests eTraining's employee pages. OtevritNovehoZam builds a host, takes its employee page from
 * the private _manazerZam field, gives that page an empty list and opens the new-employee form.
 * The tests then close the form either with a new employee or by going back. Other tests call the
 * private static name filter by reflection, and check that an evaluation card refuses a new
 * evaluation while one is open and refuses a deadline shift with a blank note.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using eTraining.Models;
using eTraining.ViewModels;
using eTraining.ViewModels.ZamVM;
using Xunit;

namespace Alsadex.Tests
{
    public class ETrainingZamTests
    {
        /// <summary>
        /// The flags cover both instance and static members, so the same value finds the
        /// _manazerZam field, ZavriZadaniSeZam and the static FiltrovatPodleJmena.
        /// </summary>
        private const BindingFlags Privatni = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        // The host with its employees page showing an (empty) list and the new-employee form open.
        private static (MainWindowViewModel, ManazerZamViewModel, ZadaniZamViewModel) OtevritNovehoZam()
        {
            MainWindowViewModel host = new MainWindowViewModel();
            // The page is read from the field rather than through NactiData, so no employee load
            // starts.
            ManazerZamViewModel stranka = (ManazerZamViewModel)typeof(MainWindowViewModel).GetField("_manazerZam", Privatni).GetValue(host);
            // With an empty list the test can count the one employee that gets added.
            stranka.SeznamZam = new ObservableCollection<Zamestnanec>();
            stranka.NovyZamCommand.Execute(null);
            return (host, stranka, Assert.IsType<ZadaniZamViewModel>(host.CurrentPageViewModel));
        }

        [Fact]
        public void NovyZamPribudeVSeznamuAStrankaSeVrati()
        {
            var (host, stranka, zadani) = OtevritNovehoZam();

            // The method is private, so it is invoked by reflection; the test expects it to add
            // the form's employee and return to the page.
            typeof(ZadaniZamViewModel).GetMethod("ZavriZadaniSeZam", Privatni).Invoke(zadani, null);

            Assert.Same(stranka, host.CurrentPageViewModel);
            // The list holds exactly one entry, and it is the form's own Zam instance.
            Assert.Same(zadani.Zam, Assert.Single(stranka.SeznamZam));
        }

        [Fact]
        public void ZpetNactiSeznamZnovu()
        {
            var (host, stranka, zadani) = OtevritNovehoZam();

            // Going back adds nothing, so the list stays empty.
            zadani.ZavriZadaniCommand.Execute(null);

            Assert.Same(stranka, host.CurrentPageViewModel);
            Assert.Empty(stranka.SeznamZam);
            // The form may have changed a listed employee, so the page loads its list again
            // (NactiData sets IsBusy before SelectZam, which can't run here).
            Assert.True(System.Threading.SpinWait.SpinUntil(() => stranka.IsBusy, 30000));
        }

        /// <summary>
        /// Lowercase "novák" is expected to match both Nováks (ids 1 and 2), "Novák Petr" only id
        /// 2, and "Dvořák" none.
        /// </summary>
        [Theory]
        [InlineData("novák", new[] { 1, 2 })]
        [InlineData("Novák Petr", new[] { 2 })]
        [InlineData("Dvořák", new int[0])]
        public void FiltrPodlePrijmeniAJmena(string jmeno, int[] ocekavaneId)
        {
            ObservableCollection<Zamestnanec> seznam = new ObservableCollection<Zamestnanec>
            {
                new Zamestnanec { id = 1, prijmeni = "Novák", jmeno = "Jan" },
                new Zamestnanec { id = 2, prijmeni = "Novák", jmeno = "Petr" },
                new Zamestnanec { id = 3, prijmeni = "Svoboda", jmeno = "Jan" }
            };

            // The method is static, so it is invoked with a null target.
            var vysledek = (ObservableCollection<Zamestnanec>)typeof(ManazerZamViewModel).GetMethod("FiltrovatPodleJmena", Privatni).Invoke(null, new object[] { seznam, jmeno });

            // Sequence equality also checks the order of the returned ids.
            Assert.Equal(ocekavaneId, System.Linq.Enumerable.Select(vysledek, z => z.id));
        }

        [Fact]
        public void NoveHodnoceniNezacneDokudJeJineOtevrene()
        {
            KartaZamViewModel karta = new KartaZamViewModel(new Zamestnanec { id = 7 });
            Hodnoceni otevrene = new Hodnoceni { id = 3, idZam = 7 };
            // An evaluation with id 3 is already open on the card.
            karta.AktualniHodnoceni = otevrene;

            karta.NoveHodnoceniCommand.Execute(null);

            Assert.Same(otevrene, karta.AktualniHodnoceni);
            Assert.Equal("Nejdříve uzavřete aktuální hodnocení", karta.ChybaPopis);
        }

        [Fact]
        public void TerminSeBezPoznamkyNeposune()
        {
            // A note of a single space counts as empty, so the deadline must not move.
            KartaZamViewModel karta = new KartaZamViewModel(new Zamestnanec { id = 7, poznamka = " " });

            karta.PosunoutTerminCommand.Execute(null);

            Assert.Equal("Vyplňte poznámku k posunutí termínu", karta.ChybaPopis);
        }
    }
}
