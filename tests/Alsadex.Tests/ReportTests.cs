using Alsadex.Models;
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
    }
}
