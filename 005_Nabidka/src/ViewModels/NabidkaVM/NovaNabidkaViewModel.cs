/*
 * Backs the form for entering a new offer or editing an existing one. The parameterless
 * constructor builds a fresh Inzerat with default dates, typ 1, status 1 and reaction time 3. The
 * other constructor takes an existing Inzerat and sets Update, so saving calls UpravitNabidku
 * instead of VlozitNabidku. Both constructors call Inicializace, which loads the reason and time
 * lists on a worker thread, appends a "Jiné..." item to each and creates the commands. The
 * employee and contact pickers get this view model as their DataContext, so their search results
 * and selections land in properties of this same object. Ulozit first runs Kontrola, which copies
 * the chosen or free-typed texts into the Inzerat and then validates it.
 */
using KompetencniMatice.Models;
using Nabidka.Commands;
using Nabidka.DialogWindows;
using KompetencniMatice.DialogWindows;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Nabidka.ViewModels.NabidkaVM
{
    /// <summary>
    /// State of one Inzerat being edited, plus the lookup lists and picker state; each property
    /// setter raises OnPropertyChanged only when the new value differs from the stored one.
    /// </summary>
    class NovaNabidkaViewModel : ViewModelBase
    {
        /// <summary>
        /// True when editing an existing Inzerat; Ulozit uses it to choose between updating and
        /// inserting, and Inicializace uses it to map stored texts back onto the combo lists.
        /// </summary>
        bool _update;
        bool _zatmavit = false;

        /// <summary>
        /// The record being built or edited; Kontrola, PriraditZam and PriraditKontakt write into
        /// it directly.
        /// </summary>
        Inzerat _novyInzerat;

        bool _chyba;
        string _chybaPopis;
        bool _isBusy;

        /// <summary>
        /// Selected texts of the reason and from/to time combos; they hold "Jiné..." when the user
        /// picked the free-entry item.
        /// </summary>
        string _duvodText;
        string _casOdText;
        string _casDoText;

        /// <summary>
        /// Free-typed values that Kontrola uses in place of DuvodText, CasOdText or CasDoText
        /// whenever that field holds "Jiné...".
        /// </summary>
        string _jinyDuvodText;
        string _jinyCasOdText;
        string _jinyCasDoText;

        //hledani zamestnanec a kontaktni osoba
        ObservableCollection<Zamestnanec> _seznamZamProVybrani;
        /// <summary>
        /// Row currently selected in the employee picker; PriraditZam copies from it and does
        /// nothing while it is null.
        /// </summary>
        Zamestnanec _zamProVybrani;
        ObservableCollection<KontaktniOsoba> _seznamKontaktuProVybrani;
        /// <summary>
        /// Row currently selected in the contact picker; PriraditKontakt copies from it and does
        /// nothing while it is null.
        /// </summary>
        KontaktniOsoba _kontaktProVybrani;

        ObservableCollection<Duvod> _duvodyNabidky;
        ObservableCollection<Cas> _casyOd;
        ObservableCollection<Cas> _casyDo;

        public RelayCommand<Window> UlozitCommand { get; private set; }
        public RelayCommand<Window> VybratZamestnanceCommand { get; private set; }
        public RelayCommand<Window> VybratKontaktCommand { get; private set; }
        public RelayCommand ZavriZadaniCommand { get; private set; }
        /// <summary>
        /// Parameter "plus" raises the reaction time; any other string lowers it.
        /// </summary>
        public RelayCommand<string> ZmenitPocetDniReakceCommand { get; private set; }

        //prace s OKNEM vyber Zamestnance
        public RelayCommand<string> HledejZamProVybraniCommand { get; private set; }
        public RelayCommand<Window> PriraditZamCommand { get; private set; }

        //prace s OKNEM vyber Kontaktni osoby
        public RelayCommand<string> HledejKontaktProVybraniCommand { get; private set; }
        public RelayCommand<Window> PriraditKontaktCommand { get; private set; }

        public bool Update
        {
            get { return _update; }
            set
            {
                if(_update != value)
                {
                    _update = value;
                    OnPropertyChanged("Update");
                }
            }
        }
        public Inzerat NovyInzerat
        {
            get { return _novyInzerat; }
            set
            {
                if(_novyInzerat != value)
                {
                    _novyInzerat = value;
                    OnPropertyChanged("NovyInzerat");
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
                if(_chybaPopis != value)
                {
                    _chybaPopis = value;
                    OnPropertyChanged("ChybaPopis");
                }
            }
        }
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if(_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged("IsBusy");
                }
            }
        }
        public bool Zatmavit
        {
            get { return _zatmavit; }
            set
            {
                if(_zatmavit != value)
                {
                    _zatmavit = value;
                    OnPropertyChanged("Zatmavit");
                }
            }
        }

        public ObservableCollection<Zamestnanec> SeznamZamProVybrani
        {
            get { return _seznamZamProVybrani; }
            set
            {
                if(_seznamZamProVybrani != value)
                {
                    _seznamZamProVybrani = value;
                    OnPropertyChanged("SeznamZamProVybrani");
                }
            }
        }
        public Zamestnanec ZamProVybrani
        {
            get { return _zamProVybrani; }
            set
            {
                if(_zamProVybrani != value)
                {
                    _zamProVybrani = value;
                    OnPropertyChanged("ZamProVybrani");
                }
            }
        }

        public ObservableCollection<KontaktniOsoba> SeznamKontaktuProVybrani
        {
            get { return _seznamKontaktuProVybrani; }
            set
            {
                if(_seznamKontaktuProVybrani != value)
                {
                    _seznamKontaktuProVybrani = value;
                    OnPropertyChanged("SeznamKontaktuProVybrani");
                }
            }
        }
        public KontaktniOsoba KontaktProVybrani
        {
            get { return _kontaktProVybrani; }
            set
            {
                if(_kontaktProVybrani != value)
                {
                    _kontaktProVybrani = value;
                    OnPropertyChanged("KontaktProVybrani");
                }
            }
        }

        public ObservableCollection<Duvod> DuvodyNabidky
        {
            get { return _duvodyNabidky; }
            set
            {
                if (_duvodyNabidky != value)
                {
                    _duvodyNabidky = value;
                    OnPropertyChanged("DuvodyNabidky");
                }
            }
        }
        public ObservableCollection<Cas> CasyOd
        {
            get { return _casyOd; }
            set
            {
                if (_casyOd != value)
                {
                    _casyOd = value;
                    OnPropertyChanged("CasyOd");
                }
            }
        }
        public ObservableCollection<Cas> CasyDo
        {
            get { return _casyDo; }
            set
            {
                if (_casyDo != value)
                {
                    _casyDo = value;
                    OnPropertyChanged("CasyDo");
                }
            }
        }

        public string DuvodText
        {
            get { return _duvodText; }
            set {
                if(_duvodText != value)
                {
                    _duvodText = value;
                    OnPropertyChanged("DuvodText");
                }
            }
        }
        public string CasOdText
        {
            get { return _casOdText; }
            set
            {
                if(_casOdText != value)
                {
                    _casOdText = value;
                    OnPropertyChanged("CasOdText");
                }
            }
        }
        public string CasDoText
        {
            get { return _casDoText; }
            set
            {
                if(_casDoText != value)
                {
                    _casDoText = value;
                    OnPropertyChanged("CasDoText");
                }
            }
        }

        public string JinyDuvodText
        {
            get { return _jinyDuvodText; }
            set
            {
                if(_jinyDuvodText != value)
                {
                    _jinyDuvodText = value;
                    OnPropertyChanged("JinyDuvodText");
                }
            }
        }
        public string JinyCasOdText
        {
            get { return _jinyCasOdText; }
            set {
                if (_jinyCasOdText != value)
                {
                    _jinyCasOdText = value;
                    OnPropertyChanged("JinyCasOdText");
                }
            }
        }
        public string JinyCasDoText
        {
            get { return _jinyCasDoText; }
            set {
                if (_jinyCasDoText != value)
                {
                    _jinyCasDoText = value;
                    OnPropertyChanged("JinyCasDoText");
                }
            }
        }




        //eventy
        public static event EventHandlerZpet Zpet = () =>
        {
            //vrati se do predesleho okna
        };
        /// <summary>
        /// Both events start with an empty handler, so ZavriZadani and Ulozit can raise them
        /// without checking for subscribers; being static, their subscribers are shared by every
        /// instance of this view model.
        /// </summary>
        public static event EventHandlerZpetSNovymInzeratem ZpetSInzeratem = (Inzerat inzerat) =>
        {
            //vrati se do predesleho okna a vlozi inzerat do datagridu
        };

        //konstruktor pro vytvareni noveho
        public NovaNabidkaViewModel()
        {
            Update = false;
            NovyInzerat = new Inzerat();
            NovyInzerat.datumVytvoreni = DateTime.Now;
            // The start defaults to a week ahead and the end to one day later, so an unchanged new
            // offer passes Kontrola's date rules, e.g. created on day 0 it runs from day 7 to day
            // 8.
            NovyInzerat.datumOd = DateTime.Now.AddDays(7);
            NovyInzerat.datumDo = DateTime.Now.AddDays(8);
            // Kontrola later compares this contact's idUseku with the chosen employee's.
            NovyInzerat.zadavajici = KontaktniOsoba.HledejKontaktPodleNT();
            NovyInzerat.typ = 1; //nabidka
            NovyInzerat.status = 1; //stav - probíhá
            // Starts inside the 0 to 5 range that ZmenitPocetDniReakce steps through.
            NovyInzerat.dobaReakce = 3; //defaultni
            
            Inicializace();
        }
        //konstruktor pro update existujiciho
        public NovaNabidkaViewModel(Inzerat inzerat)
        {
            Update = true;
            // The caller's Inzerat object itself is edited, not a copy, so form changes appear on
            // that object even before saving.
            NovyInzerat = inzerat;

            Inicializace();
        }

        //inicializace metoda - vlozi do promennych hodnoty
        void Inicializace()
        {
            // Loading runs on a worker thread with IsBusy set for its duration; the Add calls go
            // through the Dispatcher so the change notifications of these bound collections are
            // raised on the UI thread.
            Task.Run(() =>
            {
                IsBusy = true;
                DuvodyNabidky = Duvod.SelectDuvodyNabidky();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DuvodyNabidky.Add(new Duvod { duvod = "Jiné..." });
                });

                CasyOd = Cas.SelectCasy();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CasyOd.Add(new Cas { cas = "Jiné..." });
                });
                // CasyDo is a separate collection with the same items, including "Jiné...", so
                // both time combos offer identical entries without sharing one collection
                // instance.
                CasyDo = new ObservableCollection<Cas>(CasyOd);
                // When editing, stored texts are shown in the combos; a text missing from its list
                // moves into the matching free-entry field and the combo shows "Jiné...". Example:
                // duvod "abc" not among DuvodyNabidky gives JinyDuvodText "abc" and DuvodText
                // "Jiné...".
                if (Update)
                {
                    DuvodText = NovyInzerat.duvod;
                    CasOdText = NovyInzerat.casOd;
                    CasDoText = NovyInzerat.casDo; 

                    if (DuvodyNabidky.Where(d => d.duvod == DuvodText).Count() == 0)
                    {
                        JinyDuvodText = DuvodText;
                        DuvodText = "Jiné...";
                    }
                    if (CasyOd.Where(d => d.cas == CasOdText).Count() == 0)
                    {
                        JinyCasOdText = CasOdText;
                        CasOdText = "Jiné...";
                    }
                    if (CasyDo.Where(d => d.cas == CasDoText).Count() == 0)
                    {
                        JinyCasDoText = CasDoText;
                        CasDoText = "Jiné...";
                    }
                }
                IsBusy = false;
            });

            //prilezitosti pro buttony do commandu
            UlozitCommand = new RelayCommand<Window>((Window param) => Ulozit(param));
            VybratZamestnanceCommand = new RelayCommand<Window>((Window param) => VybratZamestnance(param));
            VybratKontaktCommand = new RelayCommand<Window>((Window param) => VybratKontakt(param));
            ZavriZadaniCommand = new RelayCommand((object param) => ZavriZadani());
            ZmenitPocetDniReakceCommand = new RelayCommand<string>((string param) => ZmenitPocetDniReakce(param));


            //prilezitosti pro buttony do commandu - prace s OKNEM vyber Zamestnance
            HledejZamProVybraniCommand = new RelayCommand<string>((string param) => HledejZamProVybrani(param));
            PriraditZamCommand = new RelayCommand<Window>((Window param) => PriraditZam(param));

            //prace s OKNEM vyber Kontaktni osoby
            HledejKontaktProVybraniCommand = new RelayCommand<string>((string param) => HledejKontaktProVybrani(param));
            PriraditKontaktCommand = new RelayCommand<Window>((Window param) => PriraditKontakt(param));
        }
        /// <summary>
        /// Hides the form, clears the previous search results and opens the employee picker modally
        /// on this view model; once the picker closes, the form is shown again as a modal dialog,
        /// so this method returns only when the form itself is closed.
        /// </summary>
        void VybratZamestnance(Window okno)
        {
            okno.Hide();
            SeznamZamProVybrani = null;
            VybratZam d = new VybratZam();
            d.DataContext = this;
            d.Owner = Application.Current.MainWindow;
            d.ShowDialog();
            okno.ShowDialog();
        }
        /// <summary>
        /// Same hide, pick and reshow sequence as VybratZamestnance, for the contact picker.
        /// </summary>
        void VybratKontakt(Window okno)
        {
            okno.Hide();
            SeznamKontaktuProVybrani = null;
            VybratKontakt d = new VybratKontakt();
            d.DataContext = this;
            d.Owner = Application.Current.MainWindow;
            d.ShowDialog();
            okno.ShowDialog();
        }
        //zpracování nabidky
        void Ulozit(Window okno)
        {
            // Kontrola fills duvod, casOd and casDo and validates; on failure it has already put
            // the reason into ChybaPopis.
            if (Kontrola())
            {
                if (Update)
                {
                    // When UpravitNabidku returns false, the error flag is shown for two seconds
                    // from a worker thread and the window stays open, so the user can try again.
                    if (!Inzerat.UpravitNabidku(NovyInzerat))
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
                        if (okno != null)
                            okno.Close();
                    }
                }
                else
                {
                    // VlozitNabidku returns the new record's id; 0 is treated as a failed insert.
                    NovyInzerat.id = Inzerat.VlozitNabidku(NovyInzerat);
                    if (NovyInzerat.id == 0)
                    {
                        Task.Run(() =>
                        {
                            Chyba = true; //vypsat chybu
                            ChybaPopis = "Nastala chyba při ukládání";
                            System.Threading.Thread.Sleep(2000);
                            Chyba = false;
                        });
                    }
                    else
                    {
                        // Kontrola has already made sure zamestnanec is set; its pohlavi, pozice
                        // and smenovyModel are copied to the Inzerat's own fields before the
                        // record goes to ZpetSInzeratem subscribers.
                        NovyInzerat.pohlavi = NovyInzerat.zamestnanec.pohlavi;
                        NovyInzerat.pozice = NovyInzerat.zamestnanec.pozice;
                        NovyInzerat.smenovyModel = NovyInzerat.zamestnanec.smenovyModel;
                        ZpetSInzeratem(NovyInzerat);
                        if (okno != null)
                            okno.Close();
                    }
                        
                    
                }
            }
            else
            {
                // Validation failed: ChybaPopis already holds the reason, and Chyba is raised for
                // three seconds.
                Task.Run(() =>
                {
                    Chyba = true;
                    System.Threading.Thread.Sleep(3000);
                    Chyba = false;
                });
            }
        }
        /// <summary>
        /// Copies the combo or free-typed texts into NovyInzerat first, even when validation then
        /// fails. It then checks, in order and stopping at the first failure: from not after to,
        /// from not before midnight three days from today, an employee chosen, and the employee in
        /// the same idUseku as the contact. Example: at 15:00 today, a datumOd of any time on day 3
        /// passes, while day 2 fails.
        /// </summary>
        bool Kontrola()
        {
            //doplnit hodnoty c, do z, duvod
            if (DuvodText == "Jiné...")
                NovyInzerat.duvod = JinyDuvodText;
            else
                NovyInzerat.duvod = DuvodText;
            if (CasOdText == "Jiné...")
                NovyInzerat.casOd = JinyCasOdText;
            else
                NovyInzerat.casOd = CasOdText;
            if (CasDoText == "Jiné...")
                NovyInzerat.casDo = JinyCasDoText;
            else
                NovyInzerat.casDo = CasDoText;

            // Equal dates pass; only a start later than the end is rejected.
            if (NovyInzerat.datumOd > NovyInzerat.datumDo)
            {
                ChybaPopis = "Datum do nesmí být menší jak datum od";
                return false;
            }
            else if (NovyInzerat.datumOd < DateTime.Now.AddDays(3).Date)
            {
                ChybaPopis = "Datum od může být nastaveno nejméně 3 dny dopředu";
                return false;
            }
            else if (NovyInzerat.zamestnanec == null)
            {
                ChybaPopis = "Vyberte zaměstnance";
                return false;
            }
            else if (NovyInzerat.zadavajici.idUseku != NovyInzerat.zamestnanec.idUseku)
            {
                ChybaPopis = "Zaměstnanec nespadá pod kontaktní osobu!";
                return false;
            }

            return true;
        }
        /// <summary>
        /// Only raises Zpet; nothing is validated or saved.
        /// </summary>
        void ZavriZadani()
        {
            Zpet();
        }

        /// <summary>
        /// Builds the WHERE clause from the search text. Any digit gives an osCislo prefix search;
        /// otherwise one word gives a surname prefix, and two or more words give the first word as
        /// the surname without a trailing wildcard and the second as a first-name prefix. Examples:
        /// "12" gives osCislo LIKE '12%'; "Abc D" gives prijmeni LIKE 'Abc' AND jmeno LIKE 'D%'.
        /// Null text lists every row with id &gt; 0.
        /// </summary>
        void HledejZamProVybrani(string jmeno)
        {
            Task.Run(() =>
            {
                IsBusy = true;
                bool jeNum = false;
                string selectPodminka = "SELECT id, osCislo, jmeno, prijmeni, stredisko, smenovyModel, pozice, pohlavi, idUseku FROM Zamestnanec WHERE id > 0";
                // Doubling single quotes keeps a quote typed by the user inside the SQL string
                // literal.
                string hledany = jmeno != null ? jmeno.Replace("'", "''") : null;
                if (jmeno != null)
                {
                    // One digit anywhere is enough, e.g. "a1" switches to the osCislo search.
                    for (int i = 0; i < jmeno.Length; i++)
                    {
                        if (Char.IsNumber(jmeno[i]))
                        {
                            jeNum = true;
                        }
                    }
                }
                //osCislo je num, podle nej znackuj
                if (jeNum)
                {
                    selectPodminka += " AND osCislo LIKE '" + hledany + "%'";
                }
                else if (hledany != null)
                {
                    if (!hledany.Contains(" "))
                    {
                        selectPodminka += " AND prijmeni LIKE '" + hledany + "%'";
                    }
                    else
                    {
                        selectPodminka += " AND prijmeni LIKE '" + hledany.Split(' ')[0] + "' AND jmeno LIKE '" + hledany.Split(' ')[1] + "%'";
                    }

                }
                // Replacing the whole collection is what refreshes the picker's list.
                SeznamZamProVybrani = Zamestnanec.HledejZam(selectPodminka);
                IsBusy = false;
            });
        }
        /// <summary>
        /// Copies the selection field by field into NovyInzerat.zamestnanec, creating it when
        /// missing, rather than assigning the picker's object. It returns without closing the
        /// picker when nothing is selected.
        /// </summary>
        void PriraditZam(Window okno)
        {
            if (ZamProVybrani == null)
                return;
            if (NovyInzerat.zamestnanec == null)
                NovyInzerat.zamestnanec = new Zamestnanec();
            NovyInzerat.zamestnanec.id = ZamProVybrani.id;
            NovyInzerat.zamestnanec.jmeno = ZamProVybrani.jmeno;
            NovyInzerat.zamestnanec.prijmeni = ZamProVybrani.prijmeni;
            NovyInzerat.zamestnanec.osCislo = ZamProVybrani.osCislo;
            NovyInzerat.zamestnanec.stredisko = ZamProVybrani.stredisko;
            NovyInzerat.zamestnanec.smenovyModel = ZamProVybrani.smenovyModel;
            NovyInzerat.zamestnanec.pozice = ZamProVybrani.pozice;
            NovyInzerat.zamestnanec.pohlavi = ZamProVybrani.pohlavi;
            NovyInzerat.zamestnanec.idUseku = ZamProVybrani.idUseku;

            if (okno != null)
                okno.Close();
        }

        /// <summary>
        /// Name-prefix search over Inzerat_KontaktniOsoba, with quotes doubled as in the employee
        /// search; null text lists every row with id &gt; 0.
        /// </summary>
        void HledejKontaktProVybrani(string jmeno)
        {
            Task.Run(() =>
            {
                IsBusy = true;
                string selectPodminka = "SELECT id, jmeno, oddeleni, stredisko, usek, klapka, mobil, email, pozice, smenovyModel, zavod, hala, vchod, mistoVyzvednuti, uzivatel FROM Inzerat_KontaktniOsoba WHERE id > 0";
                if(jmeno != null)
                {
                    selectPodminka += " AND jmeno LIKE '"+ jmeno.Replace("'", "''") +"%'";
                }
                SeznamKontaktuProVybrani = KontaktniOsoba.HledejKontakt(selectPodminka);
                IsBusy = false;
            });
        }
        /// <summary>
        /// Raises dobaReakce only while it is below 5 and lowers it only while it is above 0.
        /// Example: at 5, "plus" leaves 5; at 0, any other parameter leaves 0.
        /// </summary>
        void ZmenitPocetDniReakce(string operace)
        {
            if(operace == "plus")
            {
                if(NovyInzerat.dobaReakce < 5)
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
        /// Copies the selected contact field by field into the existing zadavajici, or into a new
        /// one when it is null; with nothing selected it returns without closing the picker.
        /// </summary>
        void PriraditKontakt(Window okno)
        {
            if (KontaktProVybrani == null)
                return;
            if (NovyInzerat.zadavajici == null)
                NovyInzerat.zadavajici = new KontaktniOsoba();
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
            
            if (okno != null)
                okno.Close();
        }

    }

}
