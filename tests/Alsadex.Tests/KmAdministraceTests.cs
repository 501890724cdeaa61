using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using KompetencniMatice.Models;
using KompetencniMatice.ViewModels;
using KompetencniMatice.ViewModels.AdministraceVM;
using KompetencniMatice.ViewModels.ZamVM;
using Xunit;

namespace Alsadex.Tests
{
    public class KmAdministraceTests
    {
        [Fact]
        public void ZavriAdministraciVratiHostaNaUvodniStranku()
        {
            MainWindowViewModel host = new MainWindowViewModel();
            // The constructor builds RelayCommand<Window>, which needs WPF, so the page is made without it.
            AdministraceControlViewModel administrace = (AdministraceControlViewModel)RuntimeHelpers.GetUninitializedObject(typeof(AdministraceControlViewModel));
            host.CurrentPageViewModel = administrace;

            administrace.ZavriAdministraci();

            Assert.True(KompetencniMaticeZamTests.NactiSeZnovu(Assert.IsType<ManazerZamViewModel>(host.CurrentPageViewModel)));
        }

        [Fact]
        public void ZavrenimEditoruSeOdebranaPracovisteNemazou()
        {
            AdministraceControlViewModel administrace = (AdministraceControlViewModel)RuntimeHelpers.GetUninitializedObject(typeof(AdministraceControlViewModel));
            // A saved area open in the editor; the user removes its saved workplace row.
            Pracoviste ulozene = new Pracoviste { id = 5, nazev = "Linka 1", idOblasti = 2 };
            // Set past the property: its setter's name check reads the RelayCommand<Window> properties.
            typeof(AdministraceControlViewModel).GetField("_novaOblast", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(administrace,
                new OblastVyroby { id = 2, nazev = "Montáž", seznamPracovist = new ObservableCollection<Pracoviste> { ulozene } });
            Zavolej(administrace, "OdebratRadekPracoviste", ulozene);

            // The editor is closed without saving.
            Zavolej(administrace, "ZavritOblastVyroby");

            // The next save of any area deletes what is left in this list.
            Assert.Null(typeof(AdministraceControlViewModel).GetField("seznamProSmazaniPracovist", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(administrace));
        }

        [Fact]
        public void BezVybraneOblastiSeNicNemaze()
        {
            AdministraceControlViewModel administrace = (AdministraceControlViewModel)RuntimeHelpers.GetUninitializedObject(typeof(AdministraceControlViewModel));

            // "Smazat oblast" pressed with no area chosen in the list.
            Zavolej(administrace, "SmazatOblastVyroby");

            Assert.Null(administrace.VybranaOblast);
        }

        // The command properties need WPF, so the page's handlers are called directly.
        static void Zavolej(AdministraceControlViewModel administrace, string metoda, params object[] parametry)
        {
            typeof(AdministraceControlViewModel).GetMethod(metoda, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(administrace, parametry);
        }
    }
}
