/*
 * Backs the window for creating or editing a request notice (Inzerat). The parameterless
 * constructor prepares a new notice with defaults, and the other constructor edits a given notice.
 * Both call Inicializace, which loads the combo-box lists on a background task and creates the
 * commands. The reason and the two times are chosen from lists that end with a "Jiné..." item;
 * when that item is chosen, the value comes from a separate free-text property, and Kontrola folds
 * each pair back into the notice before saving. Ulozit validates, then updates the notice or
 * inserts it once or several times, and reports the result through the static events. Choosing the
 * requesting contact happens in a second dialog that uses this view model as its DataContext.
 */
using KompetencniMatice.Models;
using Nabidka.Commands;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Nabidka.ViewModels.PoptavkaVM
{
    class NovaPoptavkaViewModel : ViewModelBase
    {
        /// <summary>
        /// UlozitCommand, VybratKontaktCommand and PriraditKontaktCommand receive a window as their
        /// parameter. Ulozit and PriraditKontakt accept null through okno?.Close(), while
        /// VybratKontakt calls Hide and ShowDialog on the window directly.
        /// </summary>
        public RelayCommand<Window> UlozitCommand { get; private set; }
        public RelayCommand<string> ZmenitPocetDniReakceCommand { get; private set; }
        public RelayCommand<string> ZmenitPocetKopiiCommand { get; private set; }
        public RelayCommand<Window> VybratKontaktCommand { get; private set; }
        public RelayCommand ZavriZadaniCommand { get; private set; }
        public RelayCommand<string> HledejKontaktProVybraniCommand { get; private set; }
        public RelayCommand<Window> PriraditKontaktCommand { get; private set; }

        /// <summary>
        /// The events are static, so a handler attached once hears every instance of this view
        /// model. The empty-delegate initialisers let Zpet(), ZpetSInzeratem(...) and
        /// ZpetSInzeraty(...) be invoked with no subscriber and no null check.
        /// </summary>
        public static event EventHandlerZpet Zpet = delegate { };
        public static event EventHandlerZpetSNovymInzeratem ZpetSInzeratem = delegate { };
        public static event EventHandlerZpetSNovymiInzeraty ZpetSInzeraty = delegate { };

        #region Properties

        private bool _update;

        /// <summary>
        /// True when an existing notice is edited. It selects the UpravitPoptavku branch in Ulozit
        /// and makes Inicializace fill the text properties from the notice.
        /// </summary>
        public bool Update
        {
            get { return _update; }
            set { if (_update != value) { _update = value; OnPropertyChanged("Update"); } }
        }

        /// <summary>
        /// Nový inzerát, který je vytvářen
        /// </summary>
        private Inzerat _novyInzerat;
        public Inzerat NovyInzerat
        {
            get { return _novyInzerat; }
            set { if (_novyInzerat != value) { _novyInzerat = value; OnPropertyChanged("NovyInzerat"); } }
        }

        /// <summary>
        /// Došlo k chybě
        /// </summary>
        private bool _chyba;
        /// <summary>
        /// Raised for a fixed time by the background tasks in Ulozit, then cleared again: two
        /// seconds after a database failure and three after a failed Kontrola. ChybaPopis is left
        /// as it was set.
        /// </summary>
        public bool Chyba
        {
            get { return _chyba; }
            set { if (_chyba != value) { _chyba = value; OnPropertyChanged("Chyba"); } }
        }

        /// <summary>
        /// Popis chyby
        /// </summary>
        private string _chybaPopis;
        public string ChybaPopis
        {
            get { return _chybaPopis; }
            set { if (_chybaPopis != value) { _chybaPopis = value; OnPropertyChanged("ChybaPopis"); } }
        }

        /// <summary>
        /// Databáze je procházena
        /// </summary>
        private bool _isBusy;
        /// <summary>
        /// Set around the background loads in Inicializace and HledejKontaktProVybrani, from the
        /// worker thread in both cases.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set { if (_isBusy != value) { _isBusy = value; OnPropertyChanged("IsBusy"); } }
        }

        private bool _zatmavit = false;
        public bool Zatmavit
        {
            get { return _zatmavit; }
            set { if (_zatmavit != value) { _zatmavit = value; OnPropertyChanged("Zatmavit"); } }
        }

        /// <summary>
        /// Seznam kontaktů do výběru zadávajícího inzerátu
        /// </summary>
        private ObservableCollection<KontaktniOsoba> _seznamKontaktuProVybrani;
        /// <summary>
        /// Filled by HledejKontaktProVybrani. VybratKontakt resets it to null each time the contact
        /// dialog opens, so earlier search results are not shown again.
        /// </summary>
        public ObservableCollection<KontaktniOsoba> SeznamKontaktuProVybrani
        {
            get { return _seznamKontaktuProVybrani; }
            set { if (_seznamKontaktuProVybrani != value) { _seznamKontaktuProVybrani = value; OnPropertyChanged("SeznamKontaktuProVybrani"); } }
        }

        /// <summary>
        /// Kontakt k výběru
        /// </summary>
        private KontaktniOsoba _kontaktProVybrani;
        /// <summary>
        /// The row picked in the contact dialog. PriraditKontakt copies its fields into the
        /// requester and returns without change while this is null.
        /// </summary>
        public KontaktniOsoba KontaktProVybrani
        {
            get { return _kontaktProVybrani; }
            set { if (_kontaktProVybrani != value) { _kontaktProVybrani = value; OnPropertyChanged("KontaktProVybrani"); } }
        }

        /// <summary>
        /// Seznam důvodů poptávky pro combobox
        /// </summary>
        private ObservableCollection<Duvod> _duvodyPoptavky;
        public ObservableCollection<Duvod> DuvodyPoptavky
        {
            get { return _duvodyPoptavky; }
            set { if (_duvodyPoptavky != value) { _duvodyPoptavky = value; OnPropertyChanged("DuvodyPoptavky"); } }
        }

        /// <summary>
        /// Seznam směnových modelů pro combobox
        /// </summary>
        private ObservableCollection<SmenovyModel> _smenoveModely;
        public ObservableCollection<SmenovyModel> SmenoveModely
        {
            get { return _smenoveModely; }
            set { if (_smenoveModely != value) { _smenoveModely = value; OnPropertyChanged("SmenoveModely"); } }
        }

        /// <summary>
        /// Seznam pozic pro combobox
        /// </summary>
        private ObservableCollection<Pozice> _poziceProVyber;
        public ObservableCollection<Pozice> PoziceProVyber
        {
            get { return _poziceProVyber; }
            set { if (_poziceProVyber != value) { _poziceProVyber = value; OnPropertyChanged("PoziceProVyber"); } }
        }

        /// <summary>
        /// Seznam časů pro začátek pro combobox
        /// </summary>
        private ObservableCollection<Cas> _casyOd;
        public ObservableCollection<Cas> CasyOd
        {
            get { return _casyOd; }
            set { if (_casyOd != value) { _casyOd = value; OnPropertyChanged("CasyOd"); } }
        }

        /// <summary>
        /// Seznam časů pro konec pro combobox
        /// </summary>
        private ObservableCollection<Cas> _casyDo;
        public ObservableCollection<Cas> CasyDo
        {
            get { return _casyDo; }
            set { if (_casyDo != value) { _casyDo = value; OnPropertyChanged("CasyDo"); } }
        }

        /// <summary>
        /// Text, který je zobrazen jako důvod poptávky
        /// </summary>
        private string _duvodText;
        /// <summary>
        /// Holds either a list value or the literal "Jiné..."; in the second case the real reason
        /// is JinyDuvodText. CasOdText with JinyCasOdText and CasDoText with JinyCasDoText pair up
        /// the same way.
        /// </summary>
        public string DuvodText
        {
            get { return _duvodText; }
            set { if (_duvodText != value) { _duvodText = value; OnPropertyChanged("DuvodText"); } }
        }

        /// <summary>
        /// Text, který je zobrazen jako čas začátku
        /// </summary>
        private string _casOdText;
        public string CasOdText
        {
            get { return _casOdText; }
            set { if (_casOdText != value) { _casOdText = value; OnPropertyChanged("CasOdText"); } }
        }

        /// <summary>
        /// Text, který je zobrazen jako čas konce
        /// </summary>
        private string _casDoText;
        public string CasDoText
        {
            get { return _casDoText; }
            set { if (_casDoText != value) { _casDoText = value; OnPropertyChanged("CasDoText"); } }
        }

        /// <summary>
        /// Text, který je zobrazen jako jiný důvod poptávky
        /// </summary>
        private string _jinyDuvodText;
        public string JinyDuvodText
        {
            get { return _jinyDuvodText; }
            set { if (_jinyDuvodText != value) { _jinyDuvodText = value; OnPropertyChanged("JinyDuvodText"); } }
        }

        /// <summary>
        /// Text, který je zobrazen jako jiný čas začátku
        /// </summary>
        private string _jinyCasOdText;
        public string JinyCasOdText
        {
            get { return _jinyCasOdText; }
            set { if (_jinyCasOdText != value) { _jinyCasOdText = value; OnPropertyChanged("JinyCasOdText"); } }
        }

        /// <summary>
        /// Text, který je zobrazen jako jiný čas konce
        /// </summary>
        private string _jinyCasDoText;
        public string JinyCasDoText
        {
            get { return _jinyCasDoText; }
            set { if (_jinyCasDoText != value) { _jinyCasDoText = value; OnPropertyChanged("JinyCasDoText"); } }
        }

        /// <summary>
        /// Počet kopií inzerátu, které budou uloženy
        /// </summary>
        private int _pocetKopii;
        /// <summary>
        /// Number of separate notices inserted by one save of a new notice; edit mode ignores it.
        /// ZmenitPocetKopii keeps it at 1 or more, and Ulozit lowers it after a partly failed
        /// multi-insert.
        /// </summary>
        public int PocetKopii
        {
            get { return _pocetKopii; }
            set { if (_pocetKopii != value) { _pocetKopii = value; OnPropertyChanged("PocetKopii"); } }
        }

        #endregion

        /// <summary>
        /// Vytváření úplně nového inzerátu
        /// </summary>
        public NovaPoptavkaViewModel()
        {
            // A new notice starts as created now, covering seven to eight days ahead, which passes
            // the three-day rule in Kontrola. Its requester is the contact returned by
            // KontaktniOsoba.HledejKontaktPodleNT, with fixed typ and status codes, one copy, and
            // a reaction time of 3 inside the 0 to 5 range kept by ZmenitPocetDniReakce.
            Update = false;
            NovyInzerat = new Inzerat();
            NovyInzerat.datumVytvoreni = DateTime.Now;
            NovyInzerat.datumOd = DateTime.Now.AddDays(7);
            NovyInzerat.datumDo = DateTime.Now.AddDays(8);
            NovyInzerat.zadavajici = KontaktniOsoba.HledejKontaktPodleNT();
            NovyInzerat.typ = 2;
            NovyInzerat.status = 1;
            PocetKopii = 1;
            NovyInzerat.dobaReakce = 3;
            Inicializace();
        }

        /// <summary>
        /// Editace již existujícího inzerátu
        /// </summary>
        /// <param name="inzerat">Editovaný inzerát</param>
        public NovaPoptavkaViewModel(Inzerat inzerat)
        {
            // The notice is edited in place, because NovyInzerat is the caller's own object.
            // Changes made here, including the values Kontrola writes before a save, show on that
            // object even when the save fails.
            Update = true;
            NovyInzerat = inzerat;
            Inicializace();
        }

        /// <summary>
        /// Načtení všech dat používaných k editaci a vytvoření inzerátu
        /// </summary>
        private void Inicializace()
        {
            // The lists load on a thread-pool task, so the constructor returns before they are
            // filled. The combo boxes stay empty until the property setters raise their change
            // notifications.
            Task.Run(() =>
            {
                IsBusy = true;

                // Načtení důvodů poptávky
                DuvodyPoptavky = Duvod.SelectDuvodyPoptavky();
                // The "Jiné..." item is added through the UI dispatcher, so the collection change
                // seen by the bound combo box is raised on the UI thread. CasyOd gets the same
                // treatment below.
                Application.Current.Dispatcher.Invoke(() => { DuvodyPoptavky.Add(new Duvod { duvod = "Jiné..." }); });

                // Načtení směnových modelů
                SmenoveModely = SmenovyModel.SelectSmenoveModelyProCB();

                // Načtení pozic
                PoziceProVyber = Pozice.SelectPoziceProCB();

                // Načtení časů
                CasyOd = Cas.SelectCasy();
                Application.Current.Dispatcher.Invoke(() => { CasyOd.Add(new Cas { cas = "Jiné..." }); });

                // Built after "Jiné..." was added to CasyOd, so both lists end with that item. The
                // two are separate collections over the same Cas items, so adding to or removing
                // from one leaves the other unchanged.
                CasyDo = new ObservableCollection<Cas>(CasyOd);
                
                // Pokud je editace tak je text prvků nastaven
                if (Update)
                {
                    // Načtení důvodu poptávky, času začátku a času konce
                    DuvodText = NovyInzerat.duvod;
                    CasOdText = NovyInzerat.casOd;
                    CasDoText = NovyInzerat.casDo;

                    // Pokud se text, co je načten z DB nenachází v DuvodyPoptavky, je nastaven jako nový důvod
                    if (DuvodyPoptavky.Where(d => d.duvod == DuvodText).Count() == 0)
                    {
                        // A stored reason missing from the loaded reasons moves to JinyDuvodText,
                        // and the combo box shows "Jiné..."; Kontrola later copies JinyDuvodText
                        // back into NovyInzerat.duvod. The two time checks below work the same
                        // way.
                        JinyDuvodText = DuvodText;
                        DuvodText = "Jiné...";
                    }

                    // Pokud se text, co je načten z DB nenachází v CasyOd, je nastaven jako nový čas
                    if (CasyOd.Where(d => d.cas == CasOdText).Count() == 0)
                    {
                        JinyCasOdText = CasOdText;
                        CasOdText = "Jiné...";
                    }

                    // Pokud se text, co je načten z DB nenachází v CasyDo, je nastaven jako nový čas
                    if (CasyDo.Where(d => d.cas == CasDoText).Count() == 0)
                    {
                        JinyCasDoText = CasDoText;
                        CasDoText = "Jiné...";
                    }
                }

                IsBusy = false;
            });

            // The commands are created right after the load task is queued, not inside it. They
            // therefore exist when the constructor returns, even while the lists are still
            // loading.
            UlozitCommand = new RelayCommand<Window>((param) => Ulozit(param));
            VybratKontaktCommand = new RelayCommand<Window>((param) => VybratKontakt(param));
            ZavriZadaniCommand = new RelayCommand((param) => ZavriZadani());
            ZmenitPocetDniReakceCommand = new RelayCommand<string>((param) => ZmenitPocetDniReakce(param));
            ZmenitPocetKopiiCommand = new RelayCommand<string>((param) => ZmenitPocetKopii(param));
            HledejKontaktProVybraniCommand = new RelayCommand<string>((param) => HledejKontaktProVybrani(param));
            PriraditKontaktCommand = new RelayCommand<Window>((param) => PriraditKontakt(param));
        }

        /// <summary>
        /// Otevření okna pro výběr zadávajícího kontaktu
        /// </summary>
        /// <param name="okno">Okno pro zavření</param>
        private void VybratKontakt(Window okno)
        {
            // Skrytí okna, aby se otevřelo nové a starý neblokoval
            okno.Hide();

            // Vynulování seznamu kontaktů pro vybrání
            SeznamKontaktuProVybrani = null;
            // Vytvoření okna pro výběr zadávajícího
            KompetencniMatice.DialogWindows.VybratKontakt dialogVybratKontakt = new KompetencniMatice.DialogWindows.VybratKontakt();
            // Propojení kontextů oken
            dialogVybratKontakt.DataContext = this;
            // Because the dialog shares this view model, its search and assign commands write
            // straight into SeznamKontaktuProVybrani and NovyInzerat.zadavajici. ShowDialog blocks
            // until the dialog closes; the hidden request window then opens again modally, so this
            // method returns only once that window closes as well.
            dialogVybratKontakt.Owner = Application.Current.MainWindow;
            dialogVybratKontakt.ShowDialog();
            // Zobrazení starého okna
            okno.ShowDialog();
        }

        /// <summary>
        /// Kontrola runs first and also writes the chosen or free-text reason and times into
        /// NovyInzerat; only after that is the notice stored. A failed database call keeps the
        /// window open and shows the message for two seconds.
        /// </summary>
        private void Ulozit(Window okno)
        {
            if (Kontrola())
            {
                if (Update)
                {
                    // UpravitPoptavku reports success as a bool. On success the window closes
                    // without raising any event, unlike the insert paths.
                    if (!Inzerat.UpravitPoptavku(NovyInzerat))
                    {
                        Task.Run(() =>
                        {
                            Chyba = true;
                            ChybaPopis = "Nastala chyba při ukládání";
                            System.Threading.Thread.Sleep(2000);
                            Chyba = false;
                        });
                    }
                    else
                    {
                        okno?.Close();
                    }
                }
                else
                {
                    if (PocetKopii == 1)
                    {
                        // VlozitPoptavku returns the new id, and 0 is treated as a failed insert.
                        // On success the notice, now holding its id, goes through ZpetSInzeratem
                        // before the window closes.
                        NovyInzerat.id = Inzerat.VlozitPoptavku(NovyInzerat);
                        if (NovyInzerat.id == 0)
                        {
                            Task.Run(() =>
                            {
                                Chyba = true;
                                ChybaPopis = "Nastala chyba při ukládání";
                                System.Threading.Thread.Sleep(2000);
                                Chyba = false;
                            });
                        }
                        else
                        {
                            ZpetSInzeratem(NovyInzerat);
                            okno?.Close();
                        }
                    }
                    else
                    {
                        // Example: PocetKopii is 4 and the third insert fails. The loop stops
                        // after two copies, ZpetSInzeraty receives those two, PocetKopii drops to
                        // 2 and the window stays open, so the next save inserts only the remaining
                        // two.
                        ObservableCollection<Inzerat> noveInzeraty = new ObservableCollection<Inzerat>();
                        for (int i = 0; i < PocetKopii; i++)
                        {
                            // Each copy is its own notice with its own id, not the same object again
                            Inzerat kopie = new Inzerat { datumVytvoreni = NovyInzerat.datumVytvoreni, datumOd = NovyInzerat.datumOd, datumDo = NovyInzerat.datumDo,
                                casOd = NovyInzerat.casOd, casDo = NovyInzerat.casDo, duvod = NovyInzerat.duvod, zadavajici = NovyInzerat.zadavajici, typ = NovyInzerat.typ,
                                status = NovyInzerat.status, pohlavi = NovyInzerat.pohlavi, smenovyModel = NovyInzerat.smenovyModel, pozice = NovyInzerat.pozice, dobaReakce = NovyInzerat.dobaReakce };
                            kopie.id = Inzerat.VlozitPoptavku(kopie);
                            // Insertion stops at the first id of 0, so no later copies are
                            // attempted after a failure.
                            if (kopie.id == 0) break;
                            noveInzeraty.Add(kopie);
                        }

                        // The saved copies go to the board. After a failed insert the window stays open with
                        // the count of copies not yet saved.
                        ZpetSInzeraty(noveInzeraty);
                        // ZpetSInzeraty above also fires with an empty collection when the very
                        // first insert fails. The window closes only when every requested copy was
                        // stored.
                        if (noveInzeraty.Count == PocetKopii)
                        {
                            okno?.Close();
                        }
                        else
                        {
                            PocetKopii -= noveInzeraty.Count;
                            Task.Run(() =>
                            {
                                Chyba = true;
                                ChybaPopis = "Nastala chyba při ukládání";
                                System.Threading.Thread.Sleep(2000);
                                Chyba = false;
                            });
                        }
                    }
                }
            }
            else
            {
                // ChybaPopis here still holds the message Kontrola set for the date rule that
                // failed.
                Task.Run(() =>
                {
                    Chyba = true;
                    System.Threading.Thread.Sleep(3000);
                    Chyba = false;
                });
            }
        }

        /// <summary>
        /// "plus" raises the reaction time by one day, up to 5. Any other parameter, including
        /// null, lowers it by one, down to 0. The value is changed on the Inzerat object, not
        /// through a property of this view model.
        /// </summary>
        private void ZmenitPocetDniReakce(string operace)
        {
            if (operace == "plus")
            {
                if (NovyInzerat.dobaReakce < 5)
                {
                    NovyInzerat.dobaReakce += 1;
                }
            }
            else
            {
                if (NovyInzerat.dobaReakce > 0)
                {
                    NovyInzerat.dobaReakce -= 1;
                }
            }
        }

        /// <summary>
        /// "plus" adds a copy with no upper limit. Any other value removes one, but never below 1,
        /// the count that selects the single-insert path in Ulozit.
        /// </summary>
        private void ZmenitPocetKopii(string operace)
        {
            if (operace == "plus")
            {
                PocetKopii += 1;
            }
            else
            {
                if (PocetKopii > 1)
                {
                    PocetKopii -= 1;
                }
            }
        }

        /// <summary>
        /// Resolves each "Jiné..." choice to its free-text value and writes all three values into
        /// NovyInzerat before the dates are checked, so the notice changes even when the check
        /// fails. Equal dates pass the first rule. The second rule's bound is midnight three days
        /// ahead: on any day D, a datumOd at any hour of D+3 passes and one on D+2 fails.
        /// </summary>
        private bool Kontrola()
        {
            if (DuvodText == "Jiné...") NovyInzerat.duvod = JinyDuvodText; else NovyInzerat.duvod = DuvodText;
            if (CasOdText == "Jiné...") NovyInzerat.casOd = JinyCasOdText; else NovyInzerat.casOd = CasOdText;
            if (CasDoText == "Jiné...") NovyInzerat.casDo = JinyCasDoText; else NovyInzerat.casDo = CasDoText;
            // Datum od nemůže být větší než datum do
            if (NovyInzerat.datumOd > NovyInzerat.datumDo)
            {
                ChybaPopis = "Datum do nesmí být menší jak datum od";
                return false;
            }
            // Datum od nemůže být dřív než za 3 dny odsud
            else if (NovyInzerat.datumOd < DateTime.Now.AddDays(3).Date)
            {
                ChybaPopis = "Datum od může být nastaveno nejméně 3 dny dopředu";
                return false;
            }
            else return true;
        }

        /// <summary>
        /// Only raises the static Zpet event; its handlers decide what closes or changes.
        /// </summary>
        private void ZavriZadani()
        {
            Zpet();
        }

        /// <summary>
        /// Runs the query on a background task, limited to the idUseku of the current requester, so
        /// NovyInzerat.zadavajici must be set. A non-null name is matched as a prefix with single
        /// quotes doubled, so "O'B" becomes LIKE 'O''B%'. An empty string gives LIKE '%', and null
        /// adds no name condition.
        /// </summary>
        private void HledejKontaktProVybrani(string jmeno)
        {
            Task.Run(() =>
            {
                IsBusy = true;
                // Hledání kontaktu v místě uživatele
                string dopSql = $"SELECT id, jmeno, oddeleni, stredisko, usek, klapka, mobil, email, pozice, smenovyModel, zavod, hala, vchod, mistoVyzvednuti, uzivatel FROM Inzerat_KontaktniOsoba WHERE idUseku = {NovyInzerat.zadavajici.idUseku.ToString()}";
                // Pokud je vyplněno jméno, přidá se do dopřesňujícího dotazu
                if (jmeno != null)
                {
                    dopSql += $" AND jmeno LIKE '{jmeno.Replace("'", "''") + "%"}'";
                }
                SeznamKontaktuProVybrani = KontaktniOsoba.HledejKontakt(dopSql);
                IsBusy = false;
            });
        }

        /// <summary>
        /// Copies the selected contact field by field into the existing requester object instead of
        /// replacing it. Fields not listed here, such as email and idUseku, keep their previous
        /// values, so a later HledejKontaktProVybrani still filters on the earlier section.
        /// </summary>
        private void PriraditKontakt(Window okno)
        {
            if (KontaktProVybrani == null) return;
            if (NovyInzerat.zadavajici == null) NovyInzerat.zadavajici = new KontaktniOsoba();
            NovyInzerat.zadavajici.id = KontaktProVybrani.id;
            NovyInzerat.zadavajici.jmeno = KontaktProVybrani.jmeno;
            NovyInzerat.zadavajici.stredisko = KontaktProVybrani.stredisko;
            NovyInzerat.zadavajici.oddeleni = KontaktProVybrani.oddeleni;
            NovyInzerat.zadavajici.usek = KontaktProVybrani.usek;
            NovyInzerat.zadavajici.zavod = KontaktProVybrani.zavod;
            NovyInzerat.zadavajici.hala = KontaktProVybrani.hala;
            NovyInzerat.zadavajici.klapka = KontaktProVybrani.klapka;
            NovyInzerat.zadavajici.mobil = KontaktProVybrani.mobil;
            NovyInzerat.zadavajici.mistoVyzvednuti = KontaktProVybrani.mistoVyzvednuti;
            okno?.Close();
        }
    }
}
