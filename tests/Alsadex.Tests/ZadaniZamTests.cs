/*
 * Tests the employee entry forms of the eTraining and KompetencniMatice modules, aliased because
 * both classes share one name. Each validation test fills some fields, runs UlozitCommand and
 * expects ChybaPopis to name the first missing or invalid value. The eTraining tests also check
 * that the training deadline follows 31 days after the start date, both when the date is set and
 * when an existing employee is edited.
 */
using System;
using Xunit;
using ETrainingZadani = eTraining.ViewModels.ZamVM.ZadaniZamViewModel;
using MaticeZadani = KompetencniMatice.ViewModels.ZamVM.ZadaniZamViewModel;

namespace Alsadex.Tests
{
    /// <summary>
    /// The checks that both modules' employee forms run before any model call.
    /// </summary>
    public class ZadaniZamTests
    {
        /// <summary>
        /// Both jmeno and prijmeni are empty, yet only jmeno is reported, so the fields are checked
        /// in order and the first gap wins.
        /// </summary>
        [Fact]
        public void ETrainingHlasiPrvniPrazdnePole()
        {
            ETrainingZadani zadani = new ETrainingZadani();
            zadani.Zam.osCislo = "123";
            zadani.Zam.stredisko = "S1";

            zadani.UlozitCommand.Execute(null);

            Assert.Equal("Vyplňte jméno", zadani.ChybaPopis);
        }

        /// <summary>
        /// The start date is one day before the 1900 limit; eTraining takes it through DatumNastupu
        /// rather than the model.
        /// </summary>
        [Fact]
        public void ETrainingOdmitneNastupPred1900()
        {
            ETrainingZadani zadani = new ETrainingZadani();
            zadani.Zam.osCislo = "123";
            zadani.Zam.jmeno = "Jan";
            zadani.Zam.prijmeni = "Novák";
            zadani.Zam.stredisko = "S1";
            zadani.DatumNastupu = new DateTime(1899, 12, 31);

            zadani.UlozitCommand.Execute(null);

            Assert.Equal("Vyplňte platné datum nástupu", zadani.ChybaPopis);
        }

        /// <summary>
        /// A start on the first day of a 31-day month plus 31 days lands on the first day of the
        /// next month.
        /// </summary>
        [Fact]
        public void ETrainingTerminZaskoleniJe31DniPoNastupu()
        {
            ETrainingZadani zadani = new ETrainingZadani();

            zadani.DatumNastupu = new DateTime(2026, 3, 1);

            Assert.Equal(new DateTime(2026, 4, 1), zadani.TerminZaskoleni);
        }

        [Fact]
        public void ETrainingEditaceBezTerminuPouzijeTerminPoNastupu()
        {
            eTraining.Models.Zamestnanec zam = new eTraining.Models.Zamestnanec();
            zam.datumNastupu = new DateTime(2026, 3, 1);

            // The editing constructor fills in the deadline from the model's start date.
            ETrainingZadani zadani = new ETrainingZadani(zam);

            Assert.Equal(new DateTime(2026, 4, 1), zadani.TerminZaskoleni);
        }

        [Fact]
        public void MaticeHlasiPrvniPrazdnePole()
        {
            MaticeZadani zadani = new MaticeZadani();
            zadani.Zam.osCislo = "123";
            zadani.Zam.jmeno = "Jan";
            zadani.Zam.stredisko = "S1";

            zadani.UlozitCommand.Execute(null);

            Assert.Equal("Vyplňte příjmení", zadani.ChybaPopis);
        }

        /// <summary>
        /// Unlike eTraining, this form reads the start date straight from Zam.datumNastupu.
        /// </summary>
        [Fact]
        public void MaticeOdmitneNastupPred1900()
        {
            MaticeZadani zadani = new MaticeZadani();
            zadani.Zam.osCislo = "123";
            zadani.Zam.jmeno = "Jan";
            zadani.Zam.prijmeni = "Novák";
            zadani.Zam.stredisko = "S1";
            zadani.Zam.datumNastupu = new DateTime(1899, 12, 31);

            zadani.UlozitCommand.Execute(null);

            Assert.Equal("Vyplňte platné datum nástupu", zadani.ChybaPopis);
        }
    }
}
