using eTraining.Commands;
using eTraining.Models;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace eTraining.ViewModels.ZamVM
{
    /// <summary>
    /// The employees page: the department's employees with their training stage.
    /// </summary>
    public class ManazerZamViewModel : ViewModelBase, IPageViewModel
    {
        public delegate void EventHandlerZpet();
        public delegate void EventHandlerZpetSNovymZam(Zamestnanec zam);

        #region fields
        private ObservableCollection<Zamestnanec> _seznamZam;
        private Zamestnanec _vybranyZam;
        private bool _isBusy;
        #endregion

        #region properties
        public string Name
        {
            get
            {
                return "ManazerZam";
            }
        }

        public ObservableCollection<Zamestnanec> SeznamZam
        {
            get
            {
                return _seznamZam;
            }

            set
            {
                if(_seznamZam != value)
                {
                    _seznamZam = value;
                    OnPropertyChanged(nameof(SeznamZam));
                }
            }
        }

        public Zamestnanec VybranyZam
        {
            get
            {
                return _vybranyZam;
            }

            set
            {
                if(_vybranyZam != value)
                {
                    _vybranyZam = value;
                    OnPropertyChanged(nameof(VybranyZam));
                }
            }
        }

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }

            set
            {
                if(_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged(nameof(IsBusy));
                }
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Loads the employees of Settings.Default.idUseku on a worker thread.
        /// </summary>
        public void NactiData()
        {
            Task.Run(() =>
            {
                IsBusy = true;
                SeznamZam = Zamestnanec.SelectZam();
                IsBusy = false;
            });
        }
        #endregion

        #region administrace
        /// <summary>
        /// The host shows the administration page on this event.
        /// </summary>
        public static event EventHandlerZpet ZobrazitAdministraci = delegate { };

        private bool _jeAdministrator;
        private RelayCommand _administraceCommand;

        public bool JeAdministrator
        {
            get
            {
                return _jeAdministrator;
            }

            set
            {
                if(_jeAdministrator != value)
                {
                    _jeAdministrator = value;
                    OnPropertyChanged(nameof(JeAdministrator));
                }
            }
        }

        public RelayCommand AdministraceCommand
        {
            get
            {
                return _administraceCommand ?? (_administraceCommand = new RelayCommand(param => { if (JeAdministrator) ZobrazitAdministraci(); }));
            }
        }

        /// <summary>
        /// Only the department's administrator (role 1) may open the administration.
        /// </summary>
        public void NactiOpravneni()
        {
            Task.Run(() =>
            {
                JeAdministrator = Opravneni.SelectOpravneniPodleUseku().role == 1;
            });
        }
        #endregion
    }
}
