/*
 * Drives one employee's training card. The constructor wires the commands, then starts a
 * worker-thread load of the department, both checklists, the employee's stations, the station
 * masks with their stations, and the open and past evaluations. Each save command calls a model
 * method, and on failure it shows a message that Chyba keeps up for three seconds. Evaluations are
 * kept one open at a time by AktualniHodnoceni.id: NoveHodnoceni inserts only when that id is 0,
 * and closing in UlozitHodnoceni moves the evaluation into the history and resets it to an empty
 * one. ZpetCommand raises the static Zpet, and printing opens a dialog bound to this same
 * instance.
 */
using eTraining.Commands;
using eTraining.Helpers;
using eTraining.Models;
using eTraining.Properties;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using static eTraining.ViewModels.ZamVM.ManazerZamViewModel;

namespace eTraining.ViewModels.ZamVM
{
    /// <summary>
    /// The training card of one employee: checklists, stations, trainer and line, evaluation,
    /// deadline and closing. The parts shown follow the department's flags in Usek.
    /// </summary>
    public class KartaZamViewModel : ViewModelBase, IPageViewModel
    {
        #region events
        /// <summary>
        /// Static like the other pages' events; the host reloads the employees list on it.
        /// </summary>
        public static event EventHandlerZpet Zpet = delegate { };
        #endregion

        #region fields
        /// <summary>
        /// Set once in the constructor; the deadline, close and trainer commands change and save
        /// this same object.
        /// </summary>
        private Zamestnanec _zam;
        private Usek _usek;
        private ObservableCollection<CheckListZam> _checkListPrvniDen;
        private ObservableCollection<CheckListZam> _checkListPravidla;
        private ObservableCollection<CheckListStanice> _seznamStanic;
        /// <summary>
        /// The row picked in the stations list; SmazatStanici acts only on this row.
        /// </summary>
        private CheckListStanice _vybranaStanice;
        private ObservableCollection<MaskaStanic> _seznamMasek;
        private MaskaStanic _vybranaMaska;
        private Stanice _staniceProVyber;
        /// <summary>
        /// The open evaluation; an id of 0 stands for none open.
        /// </summary>
        private Hodnoceni _aktualniHodnoceni;
        private ObservableCollection<Hodnoceni> _historieHodnoceni;
        private bool _chyba;
        private string _chybaPopis;
        private bool _isBusy;
        #endregion

        #region commands
        public RelayCommand UlozitCheckListCommand { get; private set; }
        public RelayCommand PridatStaniciCommand { get; private set; }
        public RelayCommand UlozitStaniceCommand { get; private set; }
        public RelayCommand SmazatStaniciCommand { get; private set; }
        public RelayCommand UlozitSkoliteleCommand { get; private set; }
        public RelayCommand UlozitHodnoceniCommand { get; private set; }
        public RelayCommand NoveHodnoceniCommand { get; private set; }
        public RelayCommand PosunoutTerminCommand { get; private set; }
        public RelayCommand UzavritZaskoleniCommand { get; private set; }
        public RelayCommand TiskCommand { get; private set; }
        public RelayCommand ZpetCommand { get; private set; }
        #endregion

        #region properties
        public string Name
        {
            get
            {
                return "KartaZam";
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

        public Usek Usek
        {
            get
            {
                return _usek;
            }

            set
            {
                if(_usek != value)
                {
                    _usek = value;
                    OnPropertyChanged(nameof(Usek));
                }
            }
        }

        public ObservableCollection<CheckListZam> CheckListPrvniDen
        {
            get
            {
                return _checkListPrvniDen;
            }

            set
            {
                if(_checkListPrvniDen != value)
                {
                    _checkListPrvniDen = value;
                    OnPropertyChanged(nameof(CheckListPrvniDen));
                }
            }
        }

        public ObservableCollection<CheckListZam> CheckListPravidla
        {
            get
            {
                return _checkListPravidla;
            }

            set
            {
                if(_checkListPravidla != value)
                {
                    _checkListPravidla = value;
                    OnPropertyChanged(nameof(CheckListPravidla));
                }
            }
        }

        public ObservableCollection<CheckListStanice> SeznamStanic
        {
            get
            {
                return _seznamStanic;
            }

            set
            {
                if(_seznamStanic != value)
                {
                    _seznamStanic = value;
                    OnPropertyChanged(nameof(SeznamStanic));
                }
            }
        }

        public CheckListStanice VybranaStanice
        {
            get
            {
                return _vybranaStanice;
            }

            set
            {
                if(_vybranaStanice != value)
                {
                    _vybranaStanice = value;
                    OnPropertyChanged(nameof(VybranaStanice));
                }
            }
        }

        public ObservableCollection<MaskaStanic> SeznamMasek
        {
            get
            {
                return _seznamMasek;
            }

            set
            {
                if(_seznamMasek != value)
                {
                    _seznamMasek = value;
                    OnPropertyChanged(nameof(SeznamMasek));
                }
            }
        }

        public MaskaStanic VybranaMaska
        {
            get
            {
                return _vybranaMaska;
            }

            set
            {
                if(_vybranaMaska != value)
                {
                    _vybranaMaska = value;
                    OnPropertyChanged(nameof(VybranaMaska));
                }
            }
        }

        /// <summary>
        /// The station chosen for adding; PridatStanici copies only its nazev into the new row.
        /// </summary>
        public Stanice StaniceProVyber
        {
            get
            {
                return _staniceProVyber;
            }

            set
            {
                if(_staniceProVyber != value)
                {
                    _staniceProVyber = value;
                    OnPropertyChanged(nameof(StaniceProVyber));
                }
            }
        }

        public Hodnoceni AktualniHodnoceni
        {
            get
            {
                return _aktualniHodnoceni;
            }

            set
            {
                if(_aktualniHodnoceni != value)
                {
                    _aktualniHodnoceni = value;
                    OnPropertyChanged(nameof(AktualniHodnoceni));
                }
            }
        }

        public ObservableCollection<Hodnoceni> HistorieHodnoceni
        {
            get
            {
                return _historieHodnoceni;
            }

            set
            {
                if(_historieHodnoceni != value)
                {
                    _historieHodnoceni = value;
                    OnPropertyChanged(nameof(HistorieHodnoceni));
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
        #endregion

        #region constructor
        public KartaZamViewModel(Zamestnanec zamestnanec)
        {
            Zam = zamestnanec;

            // The typed command lets XAML pass either checklist collection, so one handler saves
            // whichever tab is bound.
            UlozitCheckListCommand = new RelayCommand<ObservableCollection<CheckListZam>>(UlozitCheckList);
            PridatStaniciCommand = new RelayCommand(param => PridatStanici());
            // Hands the whole station list to the model in one call, saved rows and new rows
            // alike.
            UlozitStaniceCommand = new RelayCommand(param => CheckListStanice.VlozitCheckListStanicZam(SeznamStanic));
            SmazatStaniciCommand = new RelayCommand(param => SmazatStanici());
            // The trainer fields are saved through Zamestnanec.UlozitHodnoceni, called on the
            // employee object itself.
            UlozitSkoliteleCommand = new RelayCommand(param => { if (!Zamestnanec.UlozitHodnoceni(Zam)) ZobrazChybu("Nastala chyba při ukládání"); });
            // RelayCommand<bool> turns a XAML string such as "True" into the flag through
            // Convert.ChangeType.
            UlozitHodnoceniCommand = new RelayCommand<bool>(UlozitHodnoceni);
            NoveHodnoceniCommand = new RelayCommand(param => NoveHodnoceni());
            PosunoutTerminCommand = new RelayCommand(param => PosunoutTermin());
            UzavritZaskoleniCommand = new RelayCommand<bool>(UzavritZaskoleni);
            TiskCommand = new RelayCommand(param => Tisk());
            ZpetCommand = new RelayCommand(param => Zpet());

            // Called last, once every command exists; the data itself arrives later from the
            // worker thread.
            NactiData();
        }
        #endregion

        #region methods
        private void NactiData()
        {
            // Everything the card shows is loaded on a worker thread; IsBusy shows the load.
            Task.Run(() =>
            {
                IsBusy = true;
                // The department comes from the saved setting, not from the employee, so the card
                // shows the flags of the department chosen on the dashboard.
                Usek = Usek.SelectUsekPodleID(Settings.Default.idUseku);
                CheckListPrvniDen = CheckListZam.SelectCheckListZam(Zam.id, 1);
                CheckListPravidla = CheckListZam.SelectCheckListZam(Zam.id, 2);
                SeznamStanic = CheckListStanice.SelectCheckListStaniceZam(Zam.id);
                ObservableCollection<MaskaStanic> masky = MaskaStanic.SelectMasky();
                ObservableCollection<Stanice> stanice = Stanice.SelectStaniceMasek(masky);
                // Each mask gets its own stations, so the station list follows the chosen mask.
                foreach (MaskaStanic maska in masky)
                    maska.seznamStanic = new ObservableCollection<Stanice>(stanice.Where(s => s.idMasky == maska.id));
                // Assigned only after every mask has its stations, so a bound list never shows a
                // mask without them.
                SeznamMasek = masky;
                AktualniHodnoceni = Hodnoceni.SelectAktualniHodnoceniZam(Zam.id);
                HistorieHodnoceni = Hodnoceni.SelectHistorieHodnoceniZam(Zam.id);
                IsBusy = false;
            });
        }

        private void UlozitCheckList(ObservableCollection<CheckListZam> checkList)
        {
            // The whole tab's collection is saved in one call; on failure the list keeps its
            // edits.
            if (!CheckListZam.EditaceHromadnaCheckListuZam(checkList))
                ZobrazChybu("Nastala chyba při ukládání");
        }

        private void PridatStanici()
        {
            // Without a chosen station, nothing is added.
            if (StaniceProVyber == null)
            {
                ZobrazChybu("Vyberte stanici");
                return;
            }
            // The new row has id 0 until it is saved.
            SeznamStanic.Add(new CheckListStanice { idZam = Zam.id, stanice = StaniceProVyber.nazev, datumVlozeni = DateTime.Now });
        }

        private void SmazatStanici()
        {
            // A selected row is required, and it leaves the list only when the delete reports
            // success. A row with id 0 also goes through the delete call.
            if (VybranaStanice != null && CheckListStanice.SmazatStanice(new ObservableCollection<CheckListStanice> { VybranaStanice }))
                SeznamStanic.Remove(VybranaStanice);
        }

        private void UlozitHodnoceni(bool uzavrit)
        {
            // Id 0 is the empty evaluation SelectAktualniHodnoceniZam gives when none is open.
            if (AktualniHodnoceni.id == 0)
            {
                ZobrazChybu("Žádné hodnocení není otevřené");
                return;
            }
            Hodnoceni.UlozitHodnoceni(AktualniHodnoceni, uzavrit);
            // Without closing, the evaluation stays open and stays in place.
            if (uzavrit)
            {
                // The closed evaluation moves to the history and none is open until a new one starts.
                AktualniHodnoceni.uzavreno = true;
                // The close date is stamped locally, with the current time, for the history row.
                AktualniHodnoceni.datumHodnoceni = DateTime.Now;
                HistorieHodnoceni.Add(AktualniHodnoceni);
                // A new empty object has id 0, so NoveHodnoceni may start the next evaluation.
                AktualniHodnoceni = new Hodnoceni();
            }
        }

        private void NoveHodnoceni()
        {
            // One evaluation is open at a time, so the open one must be closed first.
            if (AktualniHodnoceni.id != 0)
            {
                ZobrazChybu("Nejdříve uzavřete aktuální hodnocení");
                return;
            }
            Hodnoceni hodnoceni = new Hodnoceni { idZam = Zam.id };
            // The returned id both signals success and becomes the open evaluation's id. 0 means
            // the insert failed, and the card still shows none open.
            hodnoceni.id = Hodnoceni.VlozitNoveHodnoceni(hodnoceni);
            if (hodnoceni.id == 0)
                ZobrazChybu("Nastala chyba při ukládání");
            else
                AktualniHodnoceni = hodnoceni;
        }

        private void PosunoutTermin()
        {
            // A moved deadline carries a note; the model writes the note as given.
            if (string.IsNullOrWhiteSpace(Zam.poznamka))
            {
                ZobrazChybu("Vyplňte poznámku k posunutí termínu");
                return;
            }
            // The employee object is passed as the form left it, note included.
            if (!Zamestnanec.posunoutTerminZaskoleni(Zam))
                ZobrazChybu("Nastala chyba při ukládání");
        }

        private void UzavritZaskoleni(bool uzavrit)
        {
            // Reopening clears the close date, closing stamps now.
            Zam.uzavreno = uzavrit;
            Zam.uzavrenoDatum = uzavrit ? DateTime.Now : (DateTime?)null;
            // The flags are set on Zam before the save, so after a failed save the card still
            // shows the new state.
            if (!Zamestnanec.UzavritZamestnance(Zam))
                ZobrazChybu("Nastala chyba při ukládání");
        }

        private void Tisk()
        {
            // The protocol's lists bind to this card's checklists and stations.
            TiskProtokolu tisk = new TiskProtokolu();
            // With this card as the DataContext, the dialog shows the already loaded lists without
            // running a second query.
            tisk.DataContext = this;
            // Owned by the main window, the dialog stays in front of it; ShowDialog blocks until
            // the dialog closes.
            tisk.Owner = Application.Current.MainWindow;
            tisk.ShowDialog();
        }

        private void ZobrazChybu(string popis)
        {
            // The text is set at once; the flag is held for 3 seconds on a worker thread.
            ChybaPopis = popis;
            // With overlapping calls, the last call's text shows, and the first task still clears
            // Chyba 3 seconds after it started.
            Task.Run(() =>
            {
                Chyba = true;
                Thread.Sleep(3000);
                Chyba = false;
            });
        }
        #endregion
    }
}
