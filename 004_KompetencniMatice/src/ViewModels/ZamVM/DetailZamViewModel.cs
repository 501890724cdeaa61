/*
 * Shows an employee's competences grouped into production areas and lets the user switch between
 * the areas of the Usek in Settings.Default.idUseku and those of another Usek from SeznamUseku.
 * Assigning Zam runs NactiData on a background task, which queries everything and caches the full
 * area and workplace lists in private fields. ZmenaUseku and ZmenaUsekuNaAktualni only refilter
 * those cached lists without further queries, and they set Editace so the view knows whether the
 * current Usek is shown. The employee's Inzerat history is loaded alongside, and the back command
 * raises the static Zpet event.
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
    class DetailZamViewModel : ViewModelBase, IPageViewModel
    {
        private ObservableCollection<OblastVyroby> seznamOblastiVse;
        private ObservableCollection<Pracoviste> seznamPracovist;

        public RelayCommand<int> ZmenaUsekuCommand { get; private set; }
        public RelayCommand ZmenaUsekuNaAktualniCommand { get; private set; }
        public RelayCommand ZpetNaUvodCommand { get; private set; }

        /// <summary>
        /// The empty delegate lets Zpet() fire with no subscribers; because it is static, all
        /// instances share it.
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
                if (_zam == value) return;
                _zam = value;
                // Assigning the same employee again skips the reload, and NactiData returns at
                // once because it only queues a task.
                NactiData();
                OnPropertyChanged("Zam");
            }
        }
       

        /// <summary>
        /// Starts true, the same value ZmenaUsekuNaAktualni sets when the list returns to
        /// Settings.Default.idUseku.
        /// </summary>
        private bool _editace = true;

        public Usek AktualniUsek
        {
            get { return _aktualniUsek; }
            set
            {
                if (_aktualniUsek == value) return;
                _aktualniUsek = value;
                OnPropertyChanged("AktualniUsek");
            }
        }

        public bool Editace {
            get { return _editace; }
            set
            {
                if (_editace == value) return;
                _editace = value;
                OnPropertyChanged("Editace");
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
        private ObservableCollection<Usek> _seznamUseku;

        public ObservableCollection<Usek> SeznamUseku
        {
            get
            {
                return _seznamUseku;
            }
            set
            {
                if (_seznamUseku == value) return;
                _seznamUseku = value;
                OnPropertyChanged("SeznamUseku");
            }
        }
        private Usek _aktualniUsek;

        private ObservableCollection<Inzerat> _seznamHistorie;
        public ObservableCollection<Inzerat> SeznamHistorie
        {
            get
            {
                return _seznamHistorie;
            }
            set
            {
                if (_seznamHistorie == value) return;
                _seznamHistorie = value;
                OnPropertyChanged("SeznamHistorie");
            }
        }


        public DetailZamViewModel(Zamestnanec zamestnanec)
        {
            // A null employee leaves all three commands null and loads nothing.
            if (zamestnanec != null)
            {
                //Začátek načítání při přesměrování od admina na detail
                ZpetNaUvodCommand = new RelayCommand(param => ZpetNaUvod());
                ZmenaUsekuCommand = new RelayCommand<int>(param => ZmenaUseku(param));
                ZmenaUsekuNaAktualniCommand = new RelayCommand(param => ZmenaUsekuNaAktualni());
                Zam = zamestnanec;
            }
        }
        
        private void NactiData()
        {
            if (Zam != null)
            {
                Task.Run(() =>
                {
                    IsBusy = true;
                    // The finally block clears IsBusy even when a query throws.
                    try
                    {
                        SeznamTridCB = Trida.SelectTridyProCB();

                        // SeznamUseku has to be filled first because the competence query on the
                        // next line takes it as an argument.
                        SeznamUseku = Usek.SelectUsekyZam(Zam.id, Settings.Default.idUseku);
                        seznamPracovist = Kompetentce.SelectVsechnyKompetenceZam(Zam.id, Settings.Default.idUseku, SeznamUseku);
                        // Only areas that hold one of the employee's workplaces are requested,
                        // each id once through Distinct.
                        seznamOblastiVse = OblastVyroby.SelectVsechnyOblastiVyrobyZam(seznamPracovist.Select(d => d.idOblasti).Distinct());

                        // The shown list starts filtered to Settings.Default.idUseku, while
                        // seznamOblastiVse keeps every area for later switching.
                        SeznamOblasti = new ObservableCollection<OblastVyroby>(
                            seznamOblastiVse.Where(d=>d.idUseku == Settings.Default.idUseku).ToList());

                        foreach (var item in SeznamOblasti)
                        {
                            item.seznamPracovist = new ObservableCollection<Pracoviste>(seznamPracovist.Where(d => d.idOblasti == item.id).ToList());
                        }

                        // The anonymous pairs make Distinct compare by value, so several areas of
                        // the same Usek collapse into one pair. Each iteration overwrites
                        // AktualniUsek, so with no matching area it keeps its old value, and with
                        // several distinct names the last one wins.
                        foreach (var item in seznamOblastiVse.Where(d => d.idUseku == Settings.Default.idUseku).Select(d => new { d.idUseku, d.nazevUseku }).Distinct())
                        {
                            AktualniUsek = new Usek { id = item.idUseku, nazev = item.nazevUseku };
                        }

                        // History is loaded last, so it appears only after the area lists are
                        // already published.
                        SeznamHistorie = Inzerat.SelectHistorieInzeratuZam(Zam.id);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        /// <summary>
        /// Switches back to the Usek in Settings.Default.idUseku, reusing the lists cached by
        /// NactiData, which must already have finished.
        /// </summary>
        private void ZmenaUsekuNaAktualni()
        {
            Editace = true;
            Task.Run(() =>
            {
                IsBusy = true;
                try
                {
                    SeznamOblasti = new ObservableCollection<OblastVyroby>(
                           seznamOblastiVse.Where(d => d.idUseku == Settings.Default.idUseku).ToList());

                    foreach (var item in SeznamOblasti)
                    {
                        // Area objects are shared with seznamOblastiVse, so each switch rebuilds
                        // their seznamPracovist from scratch instead of adding to it.
                        item.seznamPracovist = new ObservableCollection<Pracoviste>(seznamPracovist.Where(d => d.idOblasti == item.id).ToList());
                    }
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        private void ZmenaUseku(int idUseku)
        {
            // Set before the task starts, so the view sees Editace false at once while the list is
            // still being rebuilt.
            Editace = false;
            Task.Run(() => {
                IsBusy = true;
                try
                {
                    // An idUseku with no cached areas gives an empty SeznamOblasti rather than a
                    // new query.
                    SeznamOblasti = new ObservableCollection<OblastVyroby>(
                            seznamOblastiVse.Where(d => d.idUseku == idUseku).ToList());

                    foreach (var item in SeznamOblasti)
                    {
                        item.seznamPracovist = new ObservableCollection<Pracoviste>(seznamPracovist.Where(d => d.idOblasti == item.id).ToList());
                    }
                }
                finally
                {
                    IsBusy = false;
                }
            });

        }

        private void ZpetNaUvod()
        {
            Zpet();
        }
        
    }
}
