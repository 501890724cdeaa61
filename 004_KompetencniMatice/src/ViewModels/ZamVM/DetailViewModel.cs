/*
 * Shows one employee's production areas, each with its workplaces, plus a list of Trida items for
 * a combo box. Assigning Zam starts NactiData, which queries on a background task and publishes
 * the results through SeznamTridCB and SeznamOblasti, with IsBusy raised around the area work. The
 * back command only raises the static Zpet event, so whatever subscribed decides where to go next.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using KompetencniMatice.Commands;
using KompetencniMatice.Helpers;
using KompetencniMatice.Models;
using KompetencniMatice.Properties;
using KompetencniMatice.Views;

namespace KompetencniMatice.ViewModels.ZamVM
{
    public class DetailViewModel : ViewModelBase, IPageViewModel
    {
        private ObservableCollection<Pracoviste> seznamPracovist;

        public RelayCommand ZpetNaUvodCommand { get; private set; }

        /// <summary>
        /// Initialised with an empty delegate so Zpet() can be raised with no subscribers and no
        /// null check; being static, it is shared by every instance.
        /// </summary>
        public static event EventHandlerZpet Zpet = delegate { };

        public string Name => "DetailView";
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
        private Zamestnanec _zam;

        public Zamestnanec Zam
        {
            get { return _zam; }
            set
            {
                // Reassigning the same employee skips both the reload and the notification.
                if (_zam == value) return;
                _zam = value;
                // NactiData only queues a background task and returns, so Zam is announced before
                // the lists are filled.
                NactiData();
                OnPropertyChanged("Zam");
            }
        }


        private ObservableCollection<OblastVyroby> _seznamOblasti;

        public ObservableCollection<OblastVyroby> SeznamOblasti
        {
            get
            {
                return _seznamOblasti;
            }
            set
            {
                if (_seznamOblasti == value) return;
                _seznamOblasti = value;
                OnPropertyChanged("SeznamOblasti");
            }
        }

        private ObservableCollection<Trida> _seznamTridCB;
        public ObservableCollection<Trida> SeznamTridCB
        {
            get
            {
                return _seznamTridCB;
            }
            set
            {
                if (_seznamTridCB == value) return;
                _seznamTridCB = value;
                OnPropertyChanged("SeznamTridCB");
            }
        }

        public DetailViewModel(Zamestnanec zamestnanec)
        {
            // A null employee leaves ZpetNaUvodCommand null and loads nothing.
            if (zamestnanec != null)
            {
                //Začátek načítání při přesměrování od admina na detail
                ZpetNaUvodCommand = new RelayCommand(param => ZpetNaUvod());
                Zam = zamestnanec;
            }
        }
        
        private void NactiData()
        {
            if (Zam != null)
            {
                Task.Run(() =>
                {
                    SeznamTridCB = Trida.SelectTridyProCB();
                    IsBusy = true;

                    seznamPracovist = Pracoviste.SelectPracovisteZamestnanceUseku(Zam);
                    SeznamOblasti = OblastVyroby.SelectOblastiVyrobyUseku();

                    // Groups workplaces by area: with workplace idOblasti values 3, 3, 5 and areas
                    // 3, 5, 7, area 3 gets two entries, area 5 gets one and area 7 gets an empty
                    // collection.
                    foreach (var item in SeznamOblasti)
                    {
                        item.seznamPracovist = new ObservableCollection<Pracoviste>(seznamPracovist.Where(d => d.idOblasti == item.id).ToList());
                    }
                    IsBusy = false;
                });
            }
        }


        private void ZpetNaUvod()
        {
            Zpet();
        }
    }
}
