/*
 * Backs a form that either creates a new Zamestnanec (parameterless constructor, Update false) or
 * edits a given one (Update true). The view binds to Zam and to the DatumNastupu and
 * TerminZaskoleni properties, while each constructor fills the two pick lists on a thread-pool
 * task. UlozitCommand runs Ulozit, which copies the form dates onto Zam, validates with Kontrola,
 * and saves through the static Zamestnanec methods. On success it raises one of the two static
 * events so a listener can navigate away. Failures show ChybaPopis by switching Chyba on for a few
 * seconds, and ZavriZadaniCommand raises Zpet without saving.
 */
using eTraining.Commands;
using eTraining.Models;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using static eTraining.ViewModels.ZamVM.ManazerZamViewModel;

namespace eTraining.ViewModels.ZamVM
{
    class ZadaniZamViewModel : ViewModelBase, IPageViewModel
    {
        #region events
        /// <summary>
        /// Static, so handlers attach to the class rather than to one form instance. The empty
        /// delegate lets Zpet() be invoked with no subscriber. It is raised on cancel and after a
        /// successful edit save.
        /// </summary>
        public static event EventHandlerZpet Zpet = delegate { };
        /// <summary>
        /// Raised only after a new record has been inserted, passing Zam with its new id. It also
        /// starts with an empty delegate so it can be raised without listeners.
        /// </summary>
        public static event EventHandlerZpetSNovymZam ZpetSeZam = delegate { };
        #endregion
        
        #region fields
        private bool _update;
        private Zamestnanec _zam;
        private bool _chyba;
        private string _chybaPopis;
        private bool _isBusy;
        private DateTime _datumNastupu;
        private DateTime _terminZaskoleni;
        private ObservableCollection<SmenovyModel> _smenoveModelyProVyber;
        private ObservableCollection<Pozice> _poziceProVyber;
        #endregion

        #region commands
        public RelayCommand UlozitCommand { get; private set; }
        public RelayCommand ZavriZadaniCommand { get; private set; }
        #endregion

        #region properties
        public string Name
        {
            get
            {
                // Fixed page name returned through IPageViewModel.
                return "Zadani";
            }
        }

        public Zamestnanec Zam
        {
            get
            {
                return _zam;
            }

            set
            {
                if(_zam != value)
                {
                    _zam = value;
                    OnPropertyChanged(nameof(Zam));
                }
            }
        }

        public bool Chyba
        {
            get
            {
                return _chyba;
            }

            set
            {
                if(_chyba != value)
                {
                    _chyba = value;
                    OnPropertyChanged(nameof(Chyba));
                }
            }
        }

        public string ChybaPopis
        {
            get
            {
                return _chybaPopis;
            }

            set
            {
                if(_chybaPopis != value)
                {
                    _chybaPopis = value;
                    OnPropertyChanged(nameof(ChybaPopis));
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

        public bool Update
        {
            get
            {
                return _update;
            }

            set
            {
                if(_update != value)
                {
                    _update = value;
                    OnPropertyChanged(nameof(Update));
                }
            }
        }

        public ObservableCollection<SmenovyModel> SmenoveModelyProVyber
        {
            get
            {
                return _smenoveModelyProVyber;
            }

            set
            {
                if(_smenoveModelyProVyber != value)
                {
                    _smenoveModelyProVyber = value;
                    OnPropertyChanged(nameof(SmenoveModelyProVyber));
                }
            }
        }

        public ObservableCollection<Pozice> PoziceProVyber
        {
            get
            {
                return _poziceProVyber;
            }

            set
            {
                if(_poziceProVyber != value)
                {
                    _poziceProVyber = value;
                    OnPropertyChanged(nameof(PoziceProVyber));
                }
            }
        }

        public DateTime DatumNastupu
        {
            get
            {
                return _datumNastupu;
            }

            set
            {
                if(_datumNastupu != value)
                {
                    _datumNastupu = value;
                    // Every change of the start date resets the deadline to 31 days later,
                    // overwriting any deadline typed before. For example, 1 March gives 1 April.
                    // TerminZaskoleni raises its own change notification before DatumNastupu does.
                    TerminZaskoleni = DatumNastupu.AddDays(31);
                    OnPropertyChanged(nameof(DatumNastupu));
                }
            }
        }
        public DateTime TerminZaskoleni
        {
            get
            {
                return _terminZaskoleni;
            }

            set
            {
                if(_terminZaskoleni != value)
                {
                    _terminZaskoleni = value;
                    OnPropertyChanged(nameof(TerminZaskoleni));
                }
            }
        }

        #endregion
        
        #region constructor

        /// <summary>
        /// Create mode: a blank, active Zamestnanec whose start date defaults to now. Through the
        /// setter, this also sets TerminZaskoleni to now plus 31 days.
        /// </summary>
        public ZadaniZamViewModel()
        {
            Update = false;

            Zam = new Zamestnanec();
            DatumNastupu = DateTime.Now;
            Zam.aktivni = true;

            NactiDataProCB();

            UlozitCommand = new RelayCommand(param => Ulozit());
            ZavriZadaniCommand = new RelayCommand(param => ZavriZadani());
        }

        /// <summary>
        /// Edit mode: Zam is the passed object itself, so form edits change it directly.
        /// DatumNastupu is a separate value that Ulozit compares with zamestnanec.datumNastupu.
        /// </summary>
        public ZadaniZamViewModel(Zamestnanec zamestnanec)
        {
            Update = true;

            Zam = zamestnanec;
            DatumNastupu = zamestnanec.datumNastupu;
            // Set after DatumNastupu so the stored deadline replaces the 31‑day value the setter
            // derived. A record with no deadline keeps the derived value.
            TerminZaskoleni = zamestnanec.terminZaskoleni ?? TerminZaskoleni;

            NactiDataProCB();

            UlozitCommand = new RelayCommand(param => Ulozit());
            ZavriZadaniCommand = new RelayCommand(param => ZavriZadani());
        }

        #endregion
        
        #region methods
        private void NactiDataProCB()
        {
            // Loads both pick lists on a thread-pool thread, so the constructor returns before
            // they are filled. IsBusy is true while they load, and their change notifications are
            // raised from that thread.
            Task.Run(() =>
            {
                IsBusy = true;
                SmenoveModelyProVyber = SmenovyModel.SelectSmenoveModelyProCB();
                PoziceProVyber = Pozice.SelectPoziceProCB();
                IsBusy = false;
            });
        }

        private void Ulozit()
        {
            // The typed deadline is copied onto Zam first, in both modes and before validation.
            Zam.terminZaskoleni = TerminZaskoleni;

            if (Update)
            {
                // Compared by date only, so a changed time of day alone does not count. A real
                // change clears poznamka and stores the new date. These changes are made to Zam
                // before Kontrola runs, so they remain even when validation fails.
                if (DatumNastupu.Date != Zam.datumNastupu.Date)
                {
                    Zam.poznamka = null;
                    Zam.datumNastupu = DatumNastupu;
                }
            }

            if (Kontrola())
            {
                if (Update)
                {
                    // EditaceZamestnanece returns false on failure. The message is then shown for
                    // two seconds on a background task, and the form stays open.
                    if (!Zamestnanec.EditaceZamestnanece(Zam))
                    {
                        Task.Run(() =>
                        {
                            Chyba = true;
                            ChybaPopis = "Nastala chyba při ukládání";
                            Thread.Sleep(2000);
                            Chyba = false;
                        });
                    }
                    else
                    {
                        ZavriZadani();
                    }
                }
                else
                {
                    // In create mode the date reaches Zam only here, after Kontrola has checked
                    // the form value DatumNastupu.
                    Zam.datumNastupu = DatumNastupu;
                    Zam.id = Zamestnanec.VlozitZamestnance(Zam);
                    // VlozitZamestnance returns the new id, and 0 signals that the insert failed.
                    if (Zam.id == 0)
                    {
                        Task.Run(() =>
                        {
                            Chyba = true;
                            ChybaPopis = "Nastala chyba při ukládání";
                            Thread.Sleep(2000);
                            Chyba = false;
                        });
                    }
                    else
                    {
                        // Only after a successful insert are the first CheckListZam data and the
                        // first Hodnoceni created for the new id. ZavriZadaniSeZam then hands Zam
                        // to listeners.
                        IsBusy = true;
                        CheckListZam.VlozitPrvniDataProKartu(CheckListZam.SelectCheckListProNovehoZam(Zam.id));
                        Hodnoceni.VlozitPrvniHodnoceni(Zam.id);
                        IsBusy = false;
                        ZavriZadaniSeZam();
                    }
                }
                #region vypocitani zaskoleni
                // Runs after ZavriZadani or ZavriZadaniSeZam has already raised the navigation
                // event, so the deadline and stage are recomputed on the Zam object the listeners
                // received; the deadline is the one typed in the form. It also runs when saving
                // failed.
                Zam.terminZaskoleni = TerminZaskoleni;
                // Counts whole days from the start date to today, ignoring the time of day. A
                // start 20 days ago gives 20, and a future start gives a negative count that is
                // raised to 0.
                Zam.pocetDniZaskoleni = (DateTime.Now.Date - Zam.datumNastupu.Date).Days;
                if (Zam.pocetDniZaskoleni < 0)
                    Zam.pocetDniZaskoleni = 0;
                // Stage from the day count: 0 to 14 gives 1, 15 to 31 gives 2, and 32 or more
                // gives 3. For example, 20 days gives stage 2.
                if (Zam.pocetDniZaskoleni < 15)
                    Zam.verzeZaskoleni = 1;
                else if (Zam.pocetDniZaskoleni >= 15 && Zam.pocetDniZaskoleni < 32)
                    Zam.verzeZaskoleni = 2;
                else
                    Zam.verzeZaskoleni = 3;
                #endregion
            }
            else
            {
                // Validation failed: Kontrola has already set ChybaPopis, so only Chyba is
                // switched on, for three seconds.
                Task.Run(() =>
                {
                    Chyba = true;
                    Thread.Sleep(3000);
                    Chyba = false;
                });
            }
        }

        /// <summary>
        /// Checks the fields in a fixed order and stops at the first gap, so only that one message
        /// is set. Returns true when every check passes.
        /// </summary>
        private bool Kontrola()
        {
            if (string.IsNullOrEmpty(Zam.osCislo))
            {
                ChybaPopis = "Vyplňte os. číslo";
                return false;
            }
            else if (string.IsNullOrEmpty(Zam.jmeno))
            {
                ChybaPopis = "Vyplňte jméno";
                return false;
            }
            else if (string.IsNullOrEmpty(Zam.prijmeni))
            {
                ChybaPopis = "Vyplňte příjmení";
                return false;
            }
            else if (string.IsNullOrEmpty(Zam.stredisko))
            {
                ChybaPopis = "Vyplňte středisko";
                return false;
            }
            else if (DatumNastupu < new DateTime(1900, 1, 1))
            {
                // Start dates below the fixed lower bound, such as an unset DateTime.MinValue, are
                // rejected. The form value DatumNastupu is checked, not Zam.datumNastupu.
                ChybaPopis = "Vyplňte platné datum nástupu";
                return false;
            }
            else if (string.IsNullOrEmpty(Zam.pohlavi))
            {
                ChybaPopis = "Vyberte pohlaví";
                return false;
            }
            else if (string.IsNullOrEmpty(Zam.smenovyModel))
            {
                ChybaPopis = "Vyberte směnový model";
                return false;
            }
            else if (string.IsNullOrEmpty(Zam.pozice))
            {
                ChybaPopis = "Vyberte pozici";
                return false;
            }
            else if (!Update && Zamestnanec.CheckZalozeni(Zam.osCislo, DatumNastupu))
            {
                // Applies only in create mode: CheckZalozeni returning true for this osCislo and
                // start date means the record already exists.
                ChybaPopis = "Tento uživatel je již založen";
                return false;
            }
            return true;
        }

        private void ZavriZadani()
        {
            // Raises Zpet with no data. It is used by cancel and after a successful edit.
            Zpet();
        }
        private void ZavriZadaniSeZam()
        {
            // Passes the just-inserted Zam, whose id is already set.
            ZpetSeZam(Zam);
        }
        #endregion
    }
}
