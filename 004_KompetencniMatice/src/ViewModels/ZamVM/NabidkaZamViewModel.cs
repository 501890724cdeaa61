/*
 * Backs a dialog that creates an offer (Inzerat) for a given employee. The constructor fills the
 * new record with defaults. Inicializace then loads the reason and time lists on a background task
 * and wires the commands. The reason and time selections are linked to free-text fields through
 * the "Jiné..." entry appended to each list. A separate picker window shares this instance as its
 * DataContext to search for and assign a contact person. Ulozit runs Kontrola, which copies the
 * selections into NovyInzerat and validates them, then inserts the record or shows a timed error
 * flag.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using KompetencniMatice.Commands;
using KompetencniMatice.DialogWindows;
using KompetencniMatice.Models;
using System.Threading;

namespace KompetencniMatice.ViewModels.ZamVM
{
    /// <summary>
    /// Every property setter below compares with != and calls OnPropertyChanged only on a change,
    /// so assigning the same value again raises no notification.
    /// </summary>
    class NabidkaZamViewModel : ViewModelBase
    {
        #region "Properties"
        /// <summary>
        /// These commands take the hosting Window as their parameter so the view model can hide,
        /// reshow or close it.
        /// </summary>
        public RelayCommand<Window> UlozitCommand { get; private set; }
        public RelayCommand<Window> VybratZamestnanceCommand { get; private set; }
        public RelayCommand<Window> VybratKontaktCommand { get; private set; }
        public RelayCommand ZavriZadaniCommand { get; private set; }
        public RelayCommand<string> HledejKontaktProVybraniCommand { get; private set; }
        public RelayCommand<Window> PriraditKontaktCommand { get; private set; }

        /// <summary>
        /// Switches Inicializace between a blank offer and mapping stored values back onto the list
        /// selections; the constructor sets it to false.
        /// </summary>
        private bool _update;
        public bool Update
        {
            get { return _update; }
            set
            {
                if (_update != value)
                {
                    _update = value;
                    OnPropertyChanged("Update");
                }
            }
        }

        private Inzerat _novyInzerat;
        public Inzerat NovyInzerat
        {
            get { return _novyInzerat; }
            set
            {
                if (_novyInzerat != value)
                {
                    _novyInzerat = value;
                    OnPropertyChanged("NovyInzerat");
                }
            }
        }

        /// <summary>
        /// Chyba is raised and cleared again by timed background tasks in Ulozit; ChybaPopis holds
        /// the message shown with it.
        /// </summary>
        private bool _chyba;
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

        private string _chybaPopis;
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

        /// <summary>
        /// Set to true and back to false from background tasks around the list loading and the
        /// contact search.
        /// </summary>
        private bool _isBusy;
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

        private bool _zatmavit = false;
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
        /// Result of the last contact search; VybratKontakt resets it to null so the picker opens
        /// without stale results.
        /// </summary>
        private ObservableCollection<KontaktniOsoba> _seznamKontaktuProVybrani;
        public ObservableCollection<KontaktniOsoba> SeznamKontaktuProVybrani
        {
            get { return _seznamKontaktuProVybrani; }
            set
            {
                if (_seznamKontaktuProVybrani != value)
                {
                    _seznamKontaktuProVybrani = value;
                    OnPropertyChanged("SeznamKontaktuProVybrani");
                }
            }
        }

        /// <summary>
        /// The contact highlighted in the picker; PriraditKontakt copies from it.
        /// </summary>
        private KontaktniOsoba _kontaktProVybrani;
        public KontaktniOsoba KontaktProVybrani
        {
            get { return _kontaktProVybrani; }
            set
            {
                if (_kontaktProVybrani != value)
                {
                    _kontaktProVybrani = value;
                    OnPropertyChanged("KontaktProVybrani");
                }
            }
        }

        private ObservableCollection<Duvod> _duvodyNabidky;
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

        private ObservableCollection<Cas> _casyOd;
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

        private ObservableCollection<Cas> _casyDo;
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

        /// <summary>
        /// When DuvodText, CasOdText or CasDoText holds "Jiné...", Kontrola takes the value from
        /// the matching Jiny* field instead.
        /// </summary>
        private string _duvodText;
        public string DuvodText
        {
            get { return _duvodText; }
            set
            {
                if (_duvodText != value)
                {
                    _duvodText = value;
                    OnPropertyChanged("DuvodText");
                }
            }
        }

        private string _casOdText;
        public string CasOdText
        {
            get { return _casOdText; }
            set
            {
                if (_casOdText != value)
                {
                    _casOdText = value;
                    OnPropertyChanged("CasOdText");
                }
            }
        }

        private string _casDoText;
        public string CasDoText
        {
            get { return _casDoText; }
            set
            {
                if (_casDoText != value)
                {
                    _casDoText = value;
                    OnPropertyChanged("CasDoText");
                }
            }
        }

        private string _jinyDuvodText;
        public string JinyDuvodText
        {
            get { return _jinyDuvodText; }
            set
            {
                if (_jinyDuvodText != value)
                {
                    _jinyDuvodText = value;
                    OnPropertyChanged("JinyDuvodText");
                }
            }
        }

        private string _jinyCasOdText;
        public string JinyCasOdText
        {
            get { return _jinyCasOdText; }
            set
            {
                if (_jinyCasOdText != value)
                {
                    _jinyCasOdText = value;
                    OnPropertyChanged("JinyCasOdText");
                }
            }
        }

        private string _jinyCasDoText;
        public string JinyCasDoText
        {
            get { return _jinyCasDoText; }
            set
            {
                if (_jinyCasDoText != value)
                {
                    _jinyCasDoText = value;
                    OnPropertyChanged("JinyCasDoText");
                }
            }
        }

        #endregion

        /// <summary>
        /// The dates are relative to construction time: the offer starts seven days ahead and ends
        /// one day after that.
        /// </summary>
        public NabidkaZamViewModel(Zamestnanec zam)
        {
            Update = false;
            NovyInzerat = new Inzerat();
            NovyInzerat.datumVytvoreni = DateTime.Now;
            NovyInzerat.datumOd = DateTime.Now.AddDays(7);
            NovyInzerat.datumDo = DateTime.Now.AddDays(8);
            // The submitting contact comes from KontaktniOsoba.HledejKontaktPodleNT and can be
            // replaced later through PriraditKontakt.
            NovyInzerat.zadavajici = KontaktniOsoba.HledejKontaktPodleNT();
            NovyInzerat.typ = 1;
            NovyInzerat.status = 1;
            NovyInzerat.zamestnanec = zam;

            // Runs last so that NovyInzerat is fully populated before the background task reads
            // it.
            Inicializace();
        }

        private void Inicializace()
        {
            // The database reads run off the UI thread; the Add calls go through the Dispatcher
            // because bound ObservableCollections must be changed on the UI thread in WPF.
            Task.Run(() =>
            {
                IsBusy = true;
                DuvodyNabidky = Duvod.SelectDuvodyNabidky();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DuvodyNabidky.Add(new Duvod() { duvod = "Jiné..." });
                });

                CasyOd = Cas.SelectCasy();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CasyOd.Add(new Cas() { cas = "Jiné..." });
                });

                // A separate collection built from CasyOd after "Jiné..." was added, so both time
                // lists already contain that entry.
                CasyDo = new ObservableCollection<Cas>(CasyOd);

                // Example: a stored casOd of "6:30" that is not in CasyOd moves to JinyCasOdText,
                // and CasOdText becomes "Jiné...", which selects the free-text option.
                if (Update == true)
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

            // The commands are created synchronously while the loading task may still be running,
            // so they exist as soon as the constructor returns.
            UlozitCommand = new RelayCommand<Window>((Window param) => Ulozit(param));
            VybratKontaktCommand = new RelayCommand<Window>((Window param) => VybratKontakt(param));
            HledejKontaktProVybraniCommand = new RelayCommand<string>((string param) => HledejKontaktProVybrani(param));
            PriraditKontaktCommand = new RelayCommand<Window>((Window param) => PriraditKontakt(param));
        }

        /// <summary>
        /// Hides the calling window and opens the picker modally on this same instance, so searches
        /// and selections land in these properties. When the picker closes, the calling window is
        /// shown modally again.
        /// </summary>
        private void VybratKontakt(Window okno)
        {
            okno.Hide();
            SeznamKontaktuProVybrani = null;

            KompetencniMatice.DialogWindows.VybratKontakt oknoKontaktu = new KompetencniMatice.DialogWindows.VybratKontakt();
            oknoKontaktu.DataContext = this;
            oknoKontaktu.Owner = Application.Current.MainWindow;
            oknoKontaktu.ShowDialog();

            okno.ShowDialog();
        }

        /// <summary>
        /// Kontrola writes the selections into NovyInzerat even when it then fails, so the record
        /// is changed before any validation result.
        /// </summary>
        private void Ulozit(Window okno)
        {
            if (Kontrola())
            {
                if (Update == true)
                {
                }
                else
                {
                    // VlozitNabidku returns the new id, and 0 is taken as a failed insert.
                    NovyInzerat.id = Inzerat.VlozitNabidku(NovyInzerat);
                    if (NovyInzerat.id == 0)
                    {
                        // The error flag stays on for two seconds; the sleep runs on a pool
                        // thread, so the UI stays responsive.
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
                        // The window closes only after a successful insert with a nonzero id.
                        if (okno != null)
                            okno.Close();
                    }
                }
            }
            else
            {
                // On a validation failure ChybaPopis keeps the text Kontrola set, and the flag
                // stays on for three seconds.
                Task.Run(() =>
                {
                    Chyba = true;
                    Thread.Sleep(3000);
                    Chyba = false;
                });
            }
        }
        /// <summary>
        /// Resolves each "Jiné..." choice to its free-text value. It then requires the submitting
        /// contact and the employee to share the same idUseku and returns false with a message
        /// otherwise.
        /// </summary>
        private bool Kontrola()
        {
            if (DuvodText == "Jiné...") NovyInzerat.duvod = JinyDuvodText;
            else NovyInzerat.duvod = DuvodText;
            if (CasOdText == "Jiné...") NovyInzerat.casOd = JinyCasOdText;
            else NovyInzerat.casOd = CasOdText;
            if (CasDoText == "Jiné...") NovyInzerat.casDo = JinyCasDoText;
            else NovyInzerat.casDo = CasDoText;

            if (NovyInzerat.zadavajici.idUseku != NovyInzerat.zamestnanec.idUseku)
            {
                ChybaPopis = "Zaměstnanec nespadá pod kontaktní osobu!";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the query text by concatenation. Apostrophes are doubled so the name stays inside
        /// the SQL literal, and the trailing % makes it a prefix match. For example, O'Ne becomes
        /// jmeno LIKE 'O''Ne%'. A null name leaves only the id &gt; 0 condition, which lists every
        /// contact with a positive id.
        /// </summary>
        private void HledejKontaktProVybrani(string jmeno)
        {
            Task.Run(() =>
            {
                IsBusy = true;
                string podminka = "SELECT id, jmeno, oddeleni, stredisko, usek, klapka, mobil, email, pozice, smenovyModel, zavod, hala, vchod, mistoVyzvednuti, uzivatel " +
                                    "FROM Inzerat_KontaktniOsoba WHERE id > 0";
                if (jmeno != null)
                {
                    podminka += " AND jmeno LIKE '" + jmeno.Replace("'", "''") + "%'";
                }
                SeznamKontaktuProVybrani = KontaktniOsoba.HledejKontakt(podminka);

                IsBusy = false;
            });
        }

        /// <summary>
        /// Copies the selected contact field by field onto the existing zadavajici object rather
        /// than replacing the reference, and creates that object only when it is null. With nothing
        /// selected the method returns and the window stays open.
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
            if (okno != null)
                okno.Close();
        }
    }
}
