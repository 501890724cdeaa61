using System.Runtime.CompilerServices;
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
    }
}
