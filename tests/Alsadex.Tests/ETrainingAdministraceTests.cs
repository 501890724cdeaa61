/*
 * Checks the eTraining administration page through its view models. The host opens the page only
 * once JeAdministrator is set, and going back returns to the same employee page. Saving a user
 * without an e-mail, or a mask without a name, leaves the form open with a message. The private
 * static OdpovidaFiltru is called by reflection against a fixed name.
 */
using eTraining.Models;
using eTraining.ViewModels;
using eTraining.ViewModels.AdministraceVM;
using eTraining.ViewModels.ZamVM;
using System.Collections.ObjectModel;
using System.Reflection;
using Xunit;

namespace Alsadex.Tests
{
    public class ETrainingAdministraceTests
    {
        [Fact]
        public void AdministraciOteviraJenAdministratorAZpetVedeNaZamestnance()
        {
            MainWindowViewModel host = new MainWindowViewModel();
            host.NactiData();
            ManazerZamViewModel manazer = (ManazerZamViewModel)host.CurrentPageViewModel;
            // Every host hears the pages' static events; other tests' new employees need a list.
            manazer.SeznamZam = new ObservableCollection<Zamestnanec>();

            // JeAdministrator has not been set yet, so the command leaves the host on the employee
            // page.
            manazer.AdministraceCommand.Execute(null);
            Assert.Same(manazer, host.CurrentPageViewModel);

            manazer.JeAdministrator = true;
            manazer.AdministraceCommand.Execute(null);
            AdministraceViewModel administrace = Assert.IsType<AdministraceViewModel>(host.CurrentPageViewModel);

            // Back leads to the same ManazerZamViewModel instance, not a new page.
            administrace.ZpetNaUvodCommand.Execute(null);
            Assert.Same(manazer, host.CurrentPageViewModel);
        }

        [Fact]
        public void UzivatelBezEmailuSeNeukladaAZadaniZustava()
        {
            AdministraceViewModel administrace = new AdministraceViewModel();
            administrace.VlozitNovehoUzivateleCommand.Execute(null);
            // The NT, first name and surname are filled, but no e-mail.
            administrace.Uzivatel.nt = "abc1de";
            administrace.Uzivatel.jmeno = "Jan";
            administrace.Uzivatel.prijmeni = "Novák";

            // Reaching VlozitUzivatele would throw here (no WPF), so the check must stop first.
            administrace.UlozitUzivateleCommand.Execute(null);

            // The message names all four required fields, and the entry form flag stays true.
            Assert.Equal("Vyplňte NT, jméno, příjmení a e-mail", administrace.ChybaPopis);
            Assert.True(administrace.ZobrazenyZadaniOsob);
        }

        [Fact]
        public void MaskaBezNazvuSeNeuklada()
        {
            AdministraceViewModel administrace = new AdministraceViewModel();
            administrace.PridatMaskuCommand.Execute(null);

            // The mask form has just been opened, so its name is empty when it is saved.
            administrace.UlozitMaskuCommand.Execute(null);

            Assert.Equal("Vyplňte název masky", administrace.ChybaPopis);
            Assert.True(administrace.ZobrazeniMasky);
        }

        /// <summary>
        /// The first case expects lowercase "nov" and "J", with two spaces between them, to match
        /// "Novák Jan". The second has the right words in reverse order and expects no match.
        /// </summary>
        [Theory]
        [InlineData("nov  J", true)]
        [InlineData("jan novák", false)]
        public void FiltrUzivateluHledaSlovaVPoradi(string filtr, bool odpovida)
        {
            MethodInfo odpovidaFiltru = typeof(AdministraceViewModel).GetMethod("OdpovidaFiltru", BindingFlags.NonPublic | BindingFlags.Static);

            Assert.Equal(odpovida, (bool)odpovidaFiltru.Invoke(null, new object[] { "Novák Jan", filtr }));
        }
    }
}
