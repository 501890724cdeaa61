/*
 * Drives the administration page, which lists production areas with their workplaces and the user
 * permission list and lets the user add, edit and delete both. Data loads on a background task
 * during construction, and area saves and filter queries also run on tasks while IsBusy is set.
 * Editing an area works on a copy held in NovaOblast. Saved workplaces the user removes are
 * collected in seznamProSmazaniPracovist until UlozitOblastVyroby writes the area, then its
 * workplaces, then deletes those collected ones. The static Zatmavit event and the Ztmavit flag
 * dim the interface while dialogs or status messages are shown, and raising Zpet tells listeners
 * to leave the page.
 */
using KompetencniMatice.Commands;
using eTraining.Helpers;
using KompetencniMatice.DialogWindows;
using KompetencniMatice.Helpers;
using KompetencniMatice.Models;
using KompetencniMatice.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace KompetencniMatice.ViewModels.AdministraceVM
{
    class AdministraceControlViewModel : ViewModelBase, IPageViewModel
    {
        /// <summary>
        /// Both static events start with empty delegates, so they can be raised without a null
        /// check even when nothing is subscribed; because they are static, every instance raises
        /// the same shared event.
        /// </summary>
        public static event EventHandlerZatmavit Zatmavit = delegate {};
        public static event EventHandlerZpet Zpet = delegate { };

        public string Name
        {
            get
            {
                return "Administrace";
            }
        }

        public RelayCommand PridatOblastCommand { get; private set; }
        public RelayCommand EditovatOblastCommand { get; private set; }
        public RelayCommand UlozitOblastCommand { get; private set; }
        public RelayCommand SmazatOblastCommand { get; private set; }
        public RelayCommand ZavritOblastCommand { get; private set; }
        /// <summary>
        /// Receives the workplace row to remove as its command parameter.
        /// </summary>
        public RelayCommand<Pracoviste> OdebratRadekPracovisteCommand { get; private set; }
        public RelayCommand PridatRadekPracovisteCommand { get; private set; }

        public RelayCommand ZpetNaUvodCommand { get; private set; }
        public RelayCommand ZavriAdministraciCommand { get; private set; }
        public RelayCommand VlozitNovehoUzivateleCommand { get; private set; }
        public RelayCommand UlozitUzivateleCommand { get; private set; }
        public RelayCommand ZobrazitZadaniUzivateleCommand { get; private set; }
        public RelayCommand SchovatZadaniUzivateleCommand { get; private set; }
        public RelayCommand ZobrazitVybraniZamCommand { get; private set; }
        /// <summary>
        /// These commands receive the dialog window as their parameter so they can close it.
        /// </summary>
        public RelayCommand<Window> ZavritVybraniZamCommand { get; private set; }
        public RelayCommand<string> HledejZamProVybraniCommand { get; private set; }
        public RelayCommand ZobrazitPridaniStrediskaCommand { get; private set; }
        public RelayCommand SmazatUzivateleCommand { get; private set; }
        public RelayCommand<Window> ZavritOknoCommand { get; private set; }
        public RelayCommand PouzitFiltrCommand { get; private set; }
        public RelayCommand ZrusitFiltrCommand { get; private set; }

        /// <summary>
        /// Holds saved workplaces (non-zero id) removed in the open area form; it stays null until
        /// the first removal and is reset on save and on close.
        /// </summary>
        private ObservableCollection<Pracoviste> seznamProSmazaniPracovist;

        private ObservableCollection<OblastVyroby> _oblastiVyroby;
        private OblastVyroby _novaOblast;
        private OblastVyroby _vybranaOblast;
        private bool _zobrazeniNoveOblasti = false;
        private bool _zobrazeniInfa;
        private string _infoPopis;

        private bool _isBusy;
        private bool _ztmavit;

        private bool _zobrazenyZadaniOsob = false;
        private ObservableCollection<Opravneni> _seznamUzivatelu;
        private Opravneni _uzivatel;
        private ObservableCollection<Opravneni> _seznamUzProVybrani;
        private Opravneni _uzivatelProVybrani;
        private bool _hledam;
        private bool _chyba;
        private string _chybaPopis;
        private string _filtrJmeno;
        /// <summary>
        /// True while the user form edits an existing entry; UlozitUzivatele uses it to choose
        /// between an update and an insert.
        /// </summary>
        private bool _editaceUzivatele = false;

        /// <summary>
        /// Combobox sources, loaded lazily the first time an area is added or edited.
        /// </summary>
        private List<TypVyroby> _typyVyrobyProCB;
        private List<string> _barvyProCB;
        public AdministraceControlViewModel()
        {
            // The initial load runs off the UI thread, so these setters raise PropertyChanged from
            // a worker thread; IsBusy stays true until both areas and users have loaded.
            Task.Run(() =>
            {
                IsBusy = true;
                NacteniDatOblasti();
                SeznamUzivatelu = Opravneni.SelectUzivatele();
                IsBusy = false;
            });

            // The commands are created after the load task has started, so the data may still be
            // loading when the view binds to them.
            OdebratRadekPracovisteCommand = new RelayCommand<Pracoviste>(param => OdebratRadekPracoviste(param));
            PridatRadekPracovisteCommand = new RelayCommand(param => PridatRadekPracoviste());
            
            PridatOblastCommand = new RelayCommand(param => PridatOblastVyroby());
            UlozitOblastCommand = new RelayCommand(param => UlozitOblastVyroby());
            SmazatOblastCommand = new RelayCommand(param => SmazatOblastVyroby());
            ZavritOblastCommand = new RelayCommand(param => ZavritOblastVyroby());
            EditovatOblastCommand = new RelayCommand(param => EditovatOblastVyroby());
            ZavriAdministraciCommand = new RelayCommand(param => ZavriAdministraci());
            VlozitNovehoUzivateleCommand = new RelayCommand(param => VlozitNovehoUzivatele());
            UlozitUzivateleCommand = new RelayCommand(param => UlozitUzivatele());
            ZobrazitZadaniUzivateleCommand = new RelayCommand(param => ZobrazitZadaniUzivatele());
            SchovatZadaniUzivateleCommand = new RelayCommand(param => SchovatZadaniUzivatele());
            ZobrazitVybraniZamCommand = new RelayCommand(param => ZobrazitVybraniZam());
            ZavritVybraniZamCommand = new RelayCommand<Window>(param =>ZavritVybraniZam(param));
            HledejZamProVybraniCommand = new RelayCommand<string>(param => HledejZamProVybrani(param));
            SmazatUzivateleCommand = new RelayCommand(param => SmazatUzivatele());
            ZavritOknoCommand = new RelayCommand<Window>(param => ZavritOkno(param));
            PouzitFiltrCommand = new RelayCommand(param => PouzitFiltr());
            ZrusitFiltrCommand = new RelayCommand(param => ZrusitFiltr());
        }

        #region properties
        /// <summary>
        /// Each setter below raises PropertyChanged only when the value differs; collection
        /// properties compare references, so assigning a new list notifies the view but editing an
        /// existing list's contents does not.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged("IsBusy");
                }
            }
        }

        public bool Ztmavit
        {
            get { return _ztmavit; }
            set
            {
                if (_ztmavit != value)
                {
                    _ztmavit = value;
                    OnPropertyChanged("Ztmavit");
                }
            }
        }

        public ObservableCollection<OblastVyroby> OblastiVyroby
        {
            get { return _oblastiVyroby; }
            set
            {
                if (_oblastiVyroby != value)
                {
                    _oblastiVyroby = value;
                    OnPropertyChanged("OblastiVyroby");
                }
            }
        }

        public OblastVyroby NovaOblast
        {
            get { return _novaOblast; }
            set
            {
                if (_novaOblast != value)
                {
                    _novaOblast = value;
                    OnPropertyChanged("NovaOblast");
                }
            }
        }

        public OblastVyroby VybranaOblast
        {
            get { return _vybranaOblast; }
            set
            {
                if (_vybranaOblast != value)
                {
                    _vybranaOblast = value;
                    OnPropertyChanged("VybranaOblast");
                }
            }
        }

        public bool ZobrazeniNoveOblasti
        {
            get { return _zobrazeniNoveOblasti; }
            set
            {
                if (_zobrazeniNoveOblasti != value)
                {
                    _zobrazeniNoveOblasti = value;
                    OnPropertyChanged("ZobrazeniNoveOblasti");
                }
            }
        }

        public bool ZobrazeniInfa
        {
            get { return _zobrazeniInfa; }
            set
            {
                if (_zobrazeniInfa != value)
                {
                    _zobrazeniInfa = value;
                    OnPropertyChanged("ZobrazeniInfa");
                }
            }
        }

        public string InfoPopis
        {
            get { return _infoPopis; }
            set
            {
                if (_infoPopis != value)
                {
                    _infoPopis = value;
                    OnPropertyChanged("InfoPopis");
                }
            }
        }

        public bool ZobrazenyZadaniOsob
        {
            get { return _zobrazenyZadaniOsob; }
            set
            {
                if (_zobrazenyZadaniOsob != value)
                {
                    _zobrazenyZadaniOsob = value;
                    OnPropertyChanged("ZobrazenyZadaniOsob");
                }
            }
        }

        public ObservableCollection<Opravneni> SeznamUzivatelu
        {
            get { return _seznamUzivatelu; }
            set
            {
                if (_seznamUzivatelu != value)
                {
                    _seznamUzivatelu = value;
                    OnPropertyChanged("SeznamUzivatelu");
                }
            }
        }

        public Opravneni Uzivatel
        {
            get { return _uzivatel; }
            set
            {
                if (_uzivatel != value)
                {
                    _uzivatel = value;
                    OnPropertyChanged("Uzivatel");
                }
            }
        }

        public Opravneni UzivatelProVybrani
        {
            get { return _uzivatelProVybrani; }
            set
            {
                if (_uzivatelProVybrani != value)
                {
                    _uzivatelProVybrani = value;
                    OnPropertyChanged("UzivatelProVybrani");
                }
            }
        }

        public ObservableCollection<Opravneni> SeznamUzProVybrani
        {
            get { return _seznamUzProVybrani; }
            set
            {
                if (_seznamUzProVybrani != value)
                {
                    _seznamUzProVybrani = value;
                    OnPropertyChanged("SeznamUzProVybrani");
                }
            }
        }

        public bool Hledam
        {
            get { return _hledam; }
            set
            {
                if (_hledam != value)
                {
                    _hledam = value;
                    OnPropertyChanged("Hledam");
                }
            }
        }

        public bool Chyba
        {
            get { return _chyba; }
            set
            {
                if (_chyba != value)
                {
                    _chyba = value;
                    OnPropertyChanged("Chyba");
                }
            }
        }

        public string ChybaPopis
        {
            get { return _chybaPopis; }
            set
            {
                if (_chybaPopis != value)
                {
                    _chybaPopis = value;
                    OnPropertyChanged("ChybaPopis");
                }
            }
        }

        public string FiltrJmeno
        {
            get { return _filtrJmeno; }
            set
            {
                if (_filtrJmeno != value)
                {
                    _filtrJmeno = value;
                    OnPropertyChanged("FiltrJmeno");
                }
            }
        }

        public bool EditaceUzivatele
        {
            get { return _editaceUzivatele; }
            set
            {
                if (_editaceUzivatele != value)
                {
                    _editaceUzivatele = value;
                    OnPropertyChanged("EditaceUzivatele");
                }
            }
        }

        public List<TypVyroby> TypyVyrobyProCB
        {
            get { return _typyVyrobyProCB; }
            set
            {
                if (_typyVyrobyProCB != value)
                {
                    _typyVyrobyProCB = value;
                    OnPropertyChanged("TypyVyrobyProCB");
                }
            }
        }

        public List<string> BarvyProCB
        {
            get { return _barvyProCB; }
            set
            {
                if (_barvyProCB != value)
                {
                    _barvyProCB = value;
                    OnPropertyChanged("BarvyProCB");
                }
            }
        }
        #endregion

        #region functions
        /// <summary>
        /// Loads the areas, then all their workplaces in one query, and gives each area a new
        /// collection with the workplaces whose idOblasti equals its id, ordered by id. For
        /// example, workplaces with ids 5, 6 and 3 and idOblasti 1, 2 and 1 give area 1 the list 3,
        /// 5. A workplace whose idOblasti matches no area appears nowhere.
        /// </summary>
        private void NacteniDatOblasti()
        {
            OblastiVyroby = OblastVyroby.SelectOblastiVyrobyUseku();

            ObservableCollection<Pracoviste> seznamPracovist = Pracoviste.SelectPracovisteOblasti(OblastiVyroby);

            foreach (OblastVyroby oblast in OblastiVyroby)
            {
                oblast.seznamPracovist = new ObservableCollection<Pracoviste>(
                        (from d in seznamPracovist.Where(d => d.idOblasti == oblast.id) select d).ToList().OrderBy(d => d.id)
                    );
            }
        }

        private void NacteniComboboxu()
        {
            TypyVyrobyProCB = TypVyroby.SelectTypyVyroby();

            // Fixed palette of hex colour strings offered for an area; the default colour set in
            // PridatOblastVyroby is one of them.
            BarvyProCB = new List<string>() { "#b90276", "#50237f", "#005691", "#008ecf", "#00a8b0", "#78be20", "#006249", "#525f6b", "#fcaf17" };
        }

        /// <summary>
        /// Opens the form for a new area with a default colour, idTypu 1 and one blank workplace
        /// row ready for typing; id keeps its default value.
        /// </summary>
        private void PridatOblastVyroby()
        {
            if (TypyVyrobyProCB == null) NacteniComboboxu();

            ZobrazeniNoveOblasti = true;
            NovaOblast = new OblastVyroby();
            NovaOblast.barva = "#525f6b";
            NovaOblast.idTypu = 1;

            NovaOblast.seznamPracovist = new ObservableCollection<Pracoviste>();
            NovaOblast.seznamPracovist.Add(new Pracoviste());
        }

        /// <summary>
        /// Does nothing without a selection. Otherwise the area fields and each workplace are
        /// copied into new objects, so changes in the form stay away from VybranaOblast until a
        /// save reloads the list, and closing the form discards them.
        /// </summary>
        private void EditovatOblastVyroby()
        {
            if (VybranaOblast == null) return;
            if (TypyVyrobyProCB == null) NacteniComboboxu();

            ZobrazeniNoveOblasti = true;
            NovaOblast = new OblastVyroby();
            NovaOblast.id = VybranaOblast.id;
            NovaOblast.nazev = VybranaOblast.nazev;
            NovaOblast.idUseku = VybranaOblast.idUseku;
            NovaOblast.idTypu = VybranaOblast.idTypu;
            NovaOblast.barva = VybranaOblast.barva;
            NovaOblast.seznamPracovist = new ObservableCollection<Pracoviste>(VybranaOblast.seznamPracovist.Select(d => new Pracoviste { id = d.id, nazev = d.nazev, idOblasti = d.idOblasti }));
        }

        /// <summary>
        /// A row with id 0 was never saved and is only dropped from the form; a row with an id is
        /// also queued for deletion, which happens only when the area is saved.
        /// </summary>
        private void OdebratRadekPracoviste(Pracoviste radek)
        {
            if (radek.id != 0)
            {
                if (seznamProSmazaniPracovist == null) seznamProSmazaniPracovist = new ObservableCollection<Pracoviste>();
                seznamProSmazaniPracovist.Add(radek);
            }

            NovaOblast.seznamPracovist.Remove(radek);
        }

        private void PridatRadekPracoviste()
        {
            NovaOblast.seznamPracovist.Add(new Pracoviste());
        }

        /// <summary>
        /// Runs on a worker task. It validates the form, writes the area, writes its workplaces
        /// under the returned id, then deletes the queued workplaces. If the returned id is 0, the
        /// result counts as a failure and nothing further is written. Only after success does a
        /// second task dim the interface, reload, show a confirmation for two seconds and close the
        /// form; the outer task resets IsBusy without waiting for it.
        /// </summary>
        private void UlozitOblastVyroby()
        {
            Task.Run(() =>
            {
                bool probehlo = true;

                IsBusy = true;
                probehlo = KontrolaPracovist();

                if (probehlo)
                {
                    // NovaOblast is replaced by the object VlozitOblast returns, and the next line
                    // reads that object's id.
                    NovaOblast = OblastVyroby.VlozitOblast(NovaOblast);

                    if (NovaOblast.id != 0)
                    {
                        NovaOblast.seznamPracovist = Pracoviste.VlozitPracoviste(NovaOblast.seznamPracovist, NovaOblast.id);

                        if (seznamProSmazaniPracovist != null)
                        {
                            probehlo = Pracoviste.SmazatPracoviste(seznamProSmazaniPracovist);

                            // The queue is cleared after the delete attempt whether or not the
                            // deletion succeeded.
                            seznamProSmazaniPracovist = null;
                        }
                    }
                    else probehlo = false;

                    if (probehlo)
                    {
                        // A separate task keeps the two-second message from holding IsBusy at
                        // true.
                        Task.Run(() =>
                        {
                            Zatmavit(true);

                            NacteniDatOblasti();

                            ZobrazeniInfa = true;
                            InfoPopis = "Data byla úspěšně uložena.";

                            // Sleep blocks only this worker task and keeps the info message
                            // visible for two seconds.
                            Thread.Sleep(2000);
                            ZobrazeniInfa = false;

                            Zatmavit(false);
                            ZobrazeniNoveOblasti = false;
                        });
                    }
                }
                IsBusy = false;
            });
        }

        /// <summary>
        /// Does nothing without a selection. The delete runs on the calling thread, and a false
        /// result leaves the interface unchanged with no message.
        /// </summary>
        private void SmazatOblastVyroby()
        {
            if (VybranaOblast == null) return;
            if (OblastVyroby.SmazatOblast(VybranaOblast.id))
            {
                Task.Run(() =>
                {
                    Zatmavit(true);

                    NacteniDatOblasti();

                    ZobrazeniInfa = true;
                    InfoPopis = "Oblast výroby byla úspěšně smazána.";

                    Thread.Sleep(2000);
                    ZobrazeniInfa = false;

                    Zatmavit(false);
                    ZobrazeniNoveOblasti = false;
                });
            }
        }

        /// <summary>
        /// Discards the queued deletions, so workplaces removed in a cancelled edit remain in the
        /// database.
        /// </summary>
        private void ZavritOblastVyroby()
        {
            seznamProSmazaniPracovist = null;
            ZobrazeniNoveOblasti = false;
        }

        /// <summary>
        /// Returns false only when the area name is empty. Otherwise it removes new blank rows (id
        /// 0 and an empty name) and returns true, keeping saved rows even if their names are empty.
        /// It walks backwards so that removing row i does not shift rows still to be checked.
        /// </summary>
        private bool KontrolaPracovist()
        {
            int pocPrac = NovaOblast.seznamPracovist.Count;

            if (string.IsNullOrEmpty(NovaOblast.nazev))
                return false;
            else
            {
                for (int i = pocPrac - 1; i >= 0; i--)
                {
                    if(NovaOblast.seznamPracovist[i].id == 0 && string.IsNullOrEmpty(NovaOblast.seznamPracovist[i].nazev))
                    {
                        int index = i;
                        // The collection is bound in the view while this runs on a worker task, so
                        // each removal is marshalled to the UI dispatcher and waited for.
                        Application.Current.Dispatcher.Invoke(() => 
                        {
                            NovaOblast.seznamPracovist.Remove(NovaOblast.seznamPracovist[index]);
                        });
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Raises the static Zpet event; whatever handles it leaves this page.
        /// </summary>
        public void ZavriAdministraci()
        {
            Zpet();
        }

        /// <summary>
        /// New user form with the role preset to ERole.Uzivatel; EditaceUzivatele remains false, so
        /// saving inserts.
        /// </summary>
        public void VlozitNovehoUzivatele()
        {
            Uzivatel = new Opravneni();
            Uzivatel.role = (int)ERole.Uzivatel;
            ZobrazenyZadaniOsob = true;
        }

        /// <summary>
        /// Clears the previous search, dims the interface through both the event and Ztmavit, and
        /// opens the VybratZam dialog modally with this view model as its data context, so its
        /// search and close commands bind here. ShowDialog blocks until the dialog closes.
        /// </summary>
        private void ZobrazitVybraniZam()
        {
            UzivatelProVybrani = null;
            SeznamUzProVybrani = null;
            Zatmavit(true);
            Ztmavit = true;

            VybratZam okno = new VybratZam();
            okno.DataContext = this;
            okno.Owner = Application.Current.MainWindow;
            okno.ShowDialog();

        }

        /// <summary>
        /// Returns early without a selection, leaving the dialog open. Otherwise it copies the
        /// chosen person's fields into Uzivatel, which must already be set, stores nt in lower
        /// case, undims and closes the dialog.
        /// </summary>
        private void ZavritVybraniZam(Window okno)
        {
            if (UzivatelProVybrani == null) return;
            Uzivatel.jmeno = UzivatelProVybrani.jmeno;
            Uzivatel.prijmeni = UzivatelProVybrani.prijmeni;
            Uzivatel.oddeleni = UzivatelProVybrani.oddeleni;
            Uzivatel.email = UzivatelProVybrani.email;
            Uzivatel.nt = UzivatelProVybrani.nt.ToLower();
            Zatmavit(false);
            Ztmavit = false;
            if (okno != null) okno.Close();
        }

        /// <summary>
        /// The Active Directory search runs on a worker task, with Hledam set to true while it
        /// runs.
        /// </summary>
        private void HledejZamProVybrani(string jmeno)
        {
            Task.Run(() =>
            {
                Hledam = true;
                SeznamUzProVybrani = ActiveDirectory.VyhledejUzivatele(jmeno);
                Hledam = false;
            });
        }

        /// <summary>
        /// Opens the form in edit mode for the selected user and does nothing without a selection;
        /// edits go straight to that object, not to a copy.
        /// </summary>
        private void ZobrazitZadaniUzivatele()
        {
            if (Uzivatel == null) return;
            EditaceUzivatele = true;
            ZobrazenyZadaniOsob = true;
        }

        /// <summary>
        /// Leaves edit mode, hides the form and clears the user, so the next open starts clean.
        /// </summary>
        private void SchovatZadaniUzivatele()
        {
            if (EditaceUzivatele) EditaceUzivatele = false;
            ZobrazenyZadaniOsob = false;
            Uzivatel = null;
        }

        /// <summary>
        /// A failed check shows "Vyberte uživatele" for three seconds, and a failed save shows an
        /// error for two seconds and keeps the form open. Edit mode calls EditaceUzivatele;
        /// otherwise VlozitUzivatele runs, and on success the list is updated locally by nt.
        /// </summary>
        public void UlozitUzivatele()
        {
            if (KontrolaUzivatele())
            {
                if (EditaceUzivatele)
                {
                    if (!Opravneni.EditaceUzivatele(Uzivatel))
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
                        SchovatZadaniUzivatele();
                    }
                }
                else
                {
                    if (!Opravneni.VlozitUzivatele(Uzivatel))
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
                        // A new nt is appended; an nt already in the list only has its role
                        // updated. For example, inserting nt "abc" when "abc" is already listed
                        // changes that entry's role instead of adding a second row.
                        if ((from d in SeznamUzivatelu.Where(d => d.nt == Uzivatel.nt) select d).ToList().Count == 0)
                            SeznamUzivatelu.Add(Uzivatel);
                        else
                            (from d in SeznamUzivatelu.Where(d => d.nt == Uzivatel.nt) select d).FirstOrDefault().role = Uzivatel.role;

                        SchovatZadaniUzivatele();
                    }
                }
            }
            else
            {
                Task.Run(() =>
                {
                    Chyba = true;
                    ChybaPopis = "Vyberte uživatele";
                    Thread.Sleep(3000);
                    Chyba = false;
                });
            }
        }

        /// <summary>
        /// Deletes by nt and removes the object from the list only when the database call returns
        /// true.
        /// </summary>
        private void SmazatUzivatele()
        {
            if (Uzivatel == null) return;
            if (Opravneni.SmazatUzivatele(Uzivatel.nt)) SeznamUzivatelu.Remove(Uzivatel);
        }

        /// <summary>
        /// Requires Uzivatel to be set. Name, surname, email and nt must all be non-empty, and role
        /// and department are not checked.
        /// </summary>
        private bool KontrolaUzivatele()
        {
            if (string.IsNullOrEmpty(Uzivatel.jmeno)) return false;
            else if (string.IsNullOrEmpty(Uzivatel.prijmeni)) return false;
            else if (string.IsNullOrEmpty(Uzivatel.email)) return false;
            else if (string.IsNullOrEmpty(Uzivatel.nt)) return false;
            else return true;
        }

        /// <summary>
        /// Builds the query text, always limited to rows that have an nt and to the section in
        /// Settings.Default.idUseku, and ordered by surname. A filter that is not blank has its
        /// single quotes doubled so it stays one SQL string literal, and SQL turns its spaces into
        /// %, so "ab cd" matches '%ab%cd%' against surname, a space, then first name.
        /// </summary>
        private void PouzitFiltr()
        {
            string sqlStr = "SELECT * FROM Opravneni WHERE nt IS NOT NULL AND idUseku = " + Settings.Default.idUseku.ToString();

            if (!string.IsNullOrWhiteSpace(FiltrJmeno))
                sqlStr += " AND CONCAT(prijmeni,' ', jmeno) LIKE CONCAT('%', replace('" + FiltrJmeno.Replace("'", "''") + "', ' ', '%'), '%')";

            sqlStr += " ORDER BY prijmeni";

            Task.Run(() =>
            {
                IsBusy = true;
                SeznamUzivatelu = Opravneni.SelectFiltrovaniUzivatele(sqlStr);
                IsBusy = false;
            });
        }

        private void ZrusitFiltr()
        {
            // Clears the filter text and reloads the full list on a worker task.
            FiltrJmeno = "";
            Task.Run(() =>
            {
                IsBusy = true;
                SeznamUzivatelu = Opravneni.SelectUzivatele();
                IsBusy = false;
            });
        }

        /// <summary>
        /// Closes a dialog and undims the interface; unlike ZavritVybraniZam it needs no selection
        /// and copies nothing.
        /// </summary>
        private void ZavritOkno(Window okno)
        {
            Zatmavit(false);
            Ztmavit = false;
            if (okno != null) okno.Close();
        }
        #endregion
    }
}
