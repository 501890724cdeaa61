using System.Collections.ObjectModel;
using KompetencniMatice.Models;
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
    }
}
