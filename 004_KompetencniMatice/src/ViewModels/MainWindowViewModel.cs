using KompetencniMatice.Models;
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
            ZadaniZamViewModel.Zpet += ZpetNaUvod;
            ZadaniZamViewModel.ZpetSeZam += ZpetSeZam;
            DetailViewModel.Zpet += ZpetNaUvod;
            DetailZamViewModel.Zpet += ZpetNaUvod;
            AdministraceControlViewModel.Zpet += ZpetNaUvod;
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

        private void ZpetNaUvod()
        {
            CurrentPageViewModel = _manazerZam;
        }

        private void ZpetSeZam(Zamestnanec zam)
        {
            _manazerZam.SeznamZam.Add(zam);
            CurrentPageViewModel = _manazerZam;
        }

        private void ZmenaZatmaveni(bool zatmavit)
        {
            Zatmavit = zatmavit;
        }
    }
}
