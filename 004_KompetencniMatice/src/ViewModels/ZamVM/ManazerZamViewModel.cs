using System.Collections.ObjectModel;
using System.Threading.Tasks;
using KompetencniMatice.Models;
using KompetencniMatice.Properties;

namespace KompetencniMatice.ViewModels.ZamVM
{
    /// <summary>
    /// Start page of the module: the department's production areas and employees.
    /// </summary>
    public class ManazerZamViewModel : ViewModelBase, IPageViewModel
    {
        public string Name => "ManazerZam";

        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy == value) return;
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        private ObservableCollection<OblastVyroby> _seznamOblasti;
        public ObservableCollection<OblastVyroby> SeznamOblasti
        {
            get { return _seznamOblasti; }
            set
            {
                if (_seznamOblasti == value) return;
                _seznamOblasti = value;
                OnPropertyChanged("SeznamOblasti");
            }
        }

        private ObservableCollection<Zamestnanec> _seznamZam;
        public ObservableCollection<Zamestnanec> SeznamZam
        {
            get { return _seznamZam; }
            set
            {
                if (_seznamZam == value) return;
                _seznamZam = value;
                OnPropertyChanged("SeznamZam");
            }
        }

        private Zamestnanec _vybranyZam;
        public Zamestnanec VybranyZam
        {
            get { return _vybranyZam; }
            set
            {
                if (_vybranyZam == value) return;
                _vybranyZam = value;
                OnPropertyChanged("VybranyZam");
            }
        }

        /// <summary>
        /// Loads the areas and employees of Settings.Default.idUseku on a worker task.
        /// </summary>
        public void NactiData()
        {
            Task.Run(() =>
            {
                IsBusy = true;
                SeznamOblasti = OblastVyroby.SelectOblastiVyrobyUseku();
                SeznamZam = Zamestnanec.SelectZam(Settings.Default.idUseku);
                JeAdministrator = Opravneni.SelectOpravneniPodleUseku().role == (int)ERole.Administrator;
                IsBusy = false;
            });
        }

        #region administrace
        // The host subscribes and shows the administration page.
        public static event System.Action ZobrazitAdministraci = delegate { };
        public Commands.RelayCommand ZobrazitAdministraciCommand { get; } = new Commands.RelayCommand(param => ZobrazitAdministraci());

        private bool _jeAdministrator;
        public bool JeAdministrator
        {
            get { return _jeAdministrator; }
            set
            {
                if (_jeAdministrator == value) return;
                _jeAdministrator = value;
                OnPropertyChanged("JeAdministrator");
            }
        }
        #endregion
    }
}
