using eTraining.Models;
using eTraining.ViewModels.AdministraceVM;
using eTraining.ViewModels.ZamVM;

namespace eTraining.ViewModels
{
    /// <summary>
    /// Host of the module: shows one page at a time, the employees page first.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        #region fields
        private IPageViewModel _currentPageViewModel;
        private ManazerZamViewModel _manazerZam = new ManazerZamViewModel();
        #endregion

        #region properties
        public IPageViewModel CurrentPageViewModel
        {
            get
            {
                return _currentPageViewModel;
            }

            set
            {
                if(_currentPageViewModel != value)
                {
                    _currentPageViewModel = value;
                    OnPropertyChanged(nameof(CurrentPageViewModel));
                }
            }
        }
        #endregion

        #region constructor
        public MainWindowViewModel()
        {
            // The pages' events are static, so the host subscribes once here.
            // The edit form changes the listed employee itself, so the list is loaded again.
            ZadaniZamViewModel.Zpet += NactiData;
            ZadaniZamViewModel.ZpetSeZam += ZpetSeZam;
            ManazerZamViewModel.OtevritStranku += stranka => CurrentPageViewModel = stranka;
            // The card may have changed the stage, so the list is loaded again.
            KartaZamViewModel.Zpet += NactiData;
            AdministraceViewModel.Zpet += ZpetNaUvod;
        }
        #endregion

        #region methods
        /// <summary>
        /// (Re)loads the employees page for Settings.Default.idUseku and shows it.
        /// </summary>
        public void NactiData()
        {
            _manazerZam.NactiData();
            _manazerZam.NactiOpravneni();
            CurrentPageViewModel = _manazerZam;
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
        #endregion
    }
}
