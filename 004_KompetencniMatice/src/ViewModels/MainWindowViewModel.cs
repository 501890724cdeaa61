using KompetencniMatice.Models;
using KompetencniMatice.Properties;
using KompetencniMatice.ViewModels.AdministraceVM;
using KompetencniMatice.ViewModels.ZamVM;

namespace KompetencniMatice.ViewModels
{
    /// <summary>
    /// Host of the module: shows one page at a time, the start page first.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        private ManazerZamViewModel _manazerZam = new ManazerZamViewModel();

        private IPageViewModel _currentPageViewModel;
        public IPageViewModel CurrentPageViewModel
        {
            get { return _currentPageViewModel; }
            set
            {
                if (_currentPageViewModel == value) return;
                _currentPageViewModel = value;
                OnPropertyChanged("CurrentPageViewModel");
            }
        }

        private bool _zatmavit;
        public bool Zatmavit
        {
            get { return _zatmavit; }
            set
            {
                if (_zatmavit == value) return;
                _zatmavit = value;
                OnPropertyChanged("Zatmavit");
            }
        }

        public MainWindowViewModel()
        {
            // The pages' events are static, so the host subscribes once here.
            // Each of these pages changes what the start page shows (the edit form the listed
            // employee itself), so the start page is loaded again on return.
            ZadaniZamViewModel.Zpet += NactiData;
            ZadaniZamViewModel.ZpetSeZam += ZpetSeZam;
            DetailViewModel.Zpet += NactiData;
            DetailZamViewModel.Zpet += NactiData;
            AdministraceControlViewModel.Zpet += NactiData;
            AdministraceControlViewModel.Zatmavit += ZmenaZatmaveni;
            _manazerZam.ZobrazitStranku += ZobrazitStranku;
        }

        /// <summary>
        /// (Re)loads the start page for Settings.Default.idUseku and shows it.
        /// </summary>
        public void NactiData()
        {
            _manazerZam.NactiData();
            CurrentPageViewModel = _manazerZam;
        }

        private void ZobrazitStranku(IPageViewModel stranka)
        {
            CurrentPageViewModel = stranka;
        }

        private void ZpetSeZam(Zamestnanec zam)
        {
            // VlozitZamestnance gives the new employee only his id; he belongs to this department.
            zam.idUseku = Settings.Default.idUseku;
            _manazerZam.SeznamZam.Add(zam);
            CurrentPageViewModel = _manazerZam;
        }

        private void ZmenaZatmaveni(bool zatmavit)
        {
            Zatmavit = zatmavit;
        }
    }
}
