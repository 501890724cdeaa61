using System.Reflection;
using System.Runtime.CompilerServices;
using Alsadex.Models;
using Alsadex.ViewModels;
using Xunit;

namespace Alsadex.Tests
{
    public class ReportTests
    {
        [Fact]
        public void ProcentaSeUseknouNaCelaCisla()
        {
            Report report = new Report { pocetZam = 8, pocetZaskolovanych = 3, pocetZapujcenychZam = 1 };

            Assert.Equal(37, report.procentoZaskolovanych);
            // The lent share (12) is added to the training share.
            Assert.Equal(49, report.procentoZapujenych);
        }

        [Theory]
        [InlineData(0, 3, 1)]
        [InlineData(8, 0, 0)]
        public void BezZamestnancuNeboBezPoctuJeProcentoNula(int pocetZam, int pocetZaskolovanych, int pocetZapujcenych)
        {
            Report report = new Report { pocetZam = pocetZam, pocetZaskolovanych = pocetZaskolovanych, pocetZapujcenychZam = pocetZapujcenych };

            Assert.Equal(0, report.procentoZaskolovanych);
            Assert.Equal(0, report.procentoZapujenych);
        }

        [Fact]
        public void ZmenaUsekuBezVybranehoUsekuNicNemeni()
        {
            // The constructor signs the user in from the directory, which isn't here, so the view
            // model is made without it; a user without departments has no AktivniUsek.
            MainWindowViewModel vm = (MainWindowViewModel)RuntimeHelpers.GetUninitializedObject(typeof(MainWindowViewModel));
            int ulozeny = Alsadex.Properties.Settings.Default.idUseku;

            typeof(MainWindowViewModel).GetMethod("ZmenaUseku", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, null);

            Assert.Equal(ulozeny, Alsadex.Properties.Settings.Default.idUseku);
        }
    }
}
