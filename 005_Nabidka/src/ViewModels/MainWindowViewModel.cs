/*
 * Switches the module's single visible page between one board of notices, kept for the host's
 * lifetime, and a new administration page each time one is chosen. The static events of
 * NovaNabidkaViewModel and NovaPoptavkaViewModel return control to the board, appending whatever
 * notices they produced to its list without reloading it. The administration pages' Zatmavit
 * events feed the Zatmavit property the view binds to dim itself.
 */
using System.Collections.ObjectModel;
using KompetencniMatice.Models;
using Nabidka.Commands;
using Nabidka.ViewModels.AdministraceVM;
using Nabidka.ViewModels.NabidkaVM;
using Nabidka.ViewModels.PoptavkaVM;

namespace Nabidka.ViewModels
{
    /// <summary>
    /// Host of the module: shows one page at a time, the board of notices first.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Created once, so returning to the board keeps its list and state; only NactiData reloads
        /// it.
        /// </summary>
        private ManazerInzeratuViewModel _manazerInzeratu = new ManazerInzeratuViewModel();

        private IPageViewModel _currentPageViewModel;
        /// <summary>
        /// Null until NactiData or a page button sets it.
        /// </summary>
        public IPageViewModel CurrentPageViewModel
        {
            get { return _currentPageViewModel; }
            set
            {
                if (_currentPageViewModel != value)
                {
                    _currentPageViewModel = value;
                    OnPropertyChanged("CurrentPageViewModel");
                }
            }
        }

        private bool _zatmavit;
        /// <summary>
        /// Follows the pages' Zatmavit events; the shown pages raise true before a delete dialog
        /// and false after it.
        /// </summary>
        public bool Zatmavit
        {
            get { return _zatmavit; }
            set
            {
                if (_zatmavit != value)
                {
                    _zatmavit = value;
                    OnPropertyChanged("Zatmavit");
                }
            }
        }

        /// <summary>
        /// The page buttons of the root view: the parameter names an administration page, which
        /// loads anew; any other (none for the board) shows the board again.
        /// </summary>
        public RelayCommand ZobrazitStrankuCommand { get; private set; }

        public MainWindowViewModel()
        {
            // Each press builds a new instance, so an open form on the previous page is discarded;
            // the board is the same object every time.
            ZobrazitStrankuCommand = new RelayCommand(param => CurrentPageViewModel = param switch
            {
                "Casy" => new AdministraceCasuViewModel(),
                "Smeny" => new AdministraceSmenViewModel(),
                "Duvody" => new AdministraceDuvoduViewModel(),
                "Pozice" => new AdministracePoziceViewModel(),
                "Kontakty" => new AdministraceKontaktuViewModel(),
                _ => _manazerInzeratu
            });

            // The pages' events are static, so the host subscribes once here.
            NovaNabidkaViewModel.Zpet += ZpetNaUvod;
            NovaNabidkaViewModel.ZpetSInzeratem += ZpetSInzeratem;
            NovaPoptavkaViewModel.Zpet += ZpetNaUvod;
            NovaPoptavkaViewModel.ZpetSInzeratem += ZpetSInzeratem;
            NovaPoptavkaViewModel.ZpetSInzeraty += ZpetSInzeraty;
            AdministraceCasuViewModel.Zatmavit += ZmenaZatmaveni;
            AdministraceSmenViewModel.Zatmavit += ZmenaZatmaveni;
            AdministraceDuvoduViewModel.Zatmavit += ZmenaZatmaveni;
            AdministracePoziceViewModel.Zatmavit += ZmenaZatmaveni;
            AdministraceKontaktuViewModel.Zatmavit += ZmenaZatmaveni;
        }

        /// <summary>
        /// (Re)loads the board and shows it.
        /// </summary>
        public void NactiData()
        {
            _manazerInzeratu.NactiData();
            CurrentPageViewModel = _manazerInzeratu;
        }

        private void ZpetNaUvod()
        {
            CurrentPageViewModel = _manazerInzeratu;
        }

        private void ZpetSInzeratem(Inzerat inzerat)
        {
            // The new notice is appended to the board's list as it is, with no reload.
            _manazerInzeratu.SeznamInzeratu.Add(inzerat);
            CurrentPageViewModel = _manazerInzeratu;
        }

        private void ZpetSInzeraty(ObservableCollection<Inzerat> inzeraty)
        {
            // Several notices come back at once, as from a request saved in several copies; each
            // is appended in order before the board is shown.
            foreach (Inzerat inzerat in inzeraty)
            {
                _manazerInzeratu.SeznamInzeratu.Add(inzerat);
            }
            CurrentPageViewModel = _manazerInzeratu;
        }

        private void ZmenaZatmaveni(bool zatmavit)
        {
            // Forwards the page's request to the bound property.
            Zatmavit = zatmavit;
        }
    }
}
