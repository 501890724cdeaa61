/*
 * Backs the administration page: the constructor loads the station masks with their stations and
 * the user list on a worker thread, and builds two checklist sub-models for tabs 1 and 2. Masks
 * and users are each edited in a form bound to a working object (NovaMaska, Uzivatel), which a
 * flag shows and hides. Saving validates the form, calls the model, then reloads or patches the
 * shown list. Errors go through ZobrazitChybu, which sets the text and raises Chyba for three
 * seconds. The user filter fetches the department's users and narrows them in memory with a regex
 * built from the typed words.
 */
using eTraining.Commands;
using eTraining.Models;
using eTraining.Properties;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using static eTraining.ViewModels.ZamVM.ManazerZamViewModel;

namespace eTraining.ViewModels.AdministraceVM
{
    /// <summary>
    /// Administration page of the department: station masks, users and roles, and the questions of
    /// the first-day and rules checklists.
    /// </summary>
    class AdministraceViewModel : ViewModelBase, IPageViewModel
    {
        #region events
        /// <summary>
        /// Raised by ZpetNaUvodCommand. The empty default delegate lets it be invoked with no
        /// subscriber, and because it is static, a subscriber receives it from every instance.
        /// </summary>
        public static event EventHandlerZpet Zpet = delegate { };
        #endregion

        #region fields
        private ObservableCollection<MaskaStanic> _seznamMasek;
        private MaskaStanic _novaMaska;
        private bool _zobrazeniMasky;
        /// <summary>
        /// Saved stations removed in the open form. The set is reset whenever the form opens, and
        /// its stations are deleted only when the mask is saved.
        /// </summary>
        private ObservableCollection<Stanice> seznamProSmazaniStanic;

        private ObservableCollection<Opravneni> _seznamUzivatelu;
        private Opravneni _uzivatel;
        private bool _zobrazenyZadaniOsob;
        /// <summary>
        /// True when the form edits an existing user, false when it adds one; UlozitUzivatele picks
        /// its model call by this flag.
        /// </summary>
        private bool _editaceUzivatele;
        /// <summary>
        /// The words typed for the name filter; PouzitFiltr reads them once, before its query
        /// starts.
        /// </summary>
        private string _filtrJmeno;

        private bool _isBusy;
        private bool _chyba;
        private string _chybaPopis;
        #endregion

        #region commands
        public RelayCommand ZpetNaUvodCommand { get; private set; }

        public RelayCommand PridatMaskuCommand { get; private set; }
        public RelayCommand<MaskaStanic> EditovatMaskuCommand { get; private set; }
        public RelayCommand<MaskaStanic> SmazatMaskuCommand { get; private set; }
        public RelayCommand UlozitMaskuCommand { get; private set; }
        public RelayCommand ZavritMaskuCommand { get; private set; }
        public RelayCommand PridatRadekStaniceCommand { get; private set; }
        public RelayCommand<Stanice> OdebratRadekStaniceCommand { get; private set; }

        public RelayCommand VlozitNovehoUzivateleCommand { get; private set; }
        public RelayCommand<Opravneni> EditovatUzivateleCommand { get; private set; }
        public RelayCommand<Opravneni> SmazatUzivateleCommand { get; private set; }
        public RelayCommand UlozitUzivateleCommand { get; private set; }
        public RelayCommand SchovatZadaniUzivateleCommand { get; private set; }
        public RelayCommand PouzitFiltrCommand { get; private set; }
        public RelayCommand ZrusitFiltrCommand { get; private set; }
        #endregion

        #region properties
        public string Name
        {
            get
            {
                return "Administrace";
            }
        }

        /// <summary>
        /// Sub-models for the checklist tabs; each one loads its own questions when it is created.
        /// </summary>
        public AdministraceCheckListuViewModel PrvniDen { get; private set; }
        public AdministraceCheckListuViewModel Pravidla { get; private set; }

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

        public MaskaStanic NovaMaska
        {
            get
            {
                return _novaMaska;
            }

            set
            {
                if(_novaMaska != value)
                {
                    _novaMaska = value;
                    OnPropertyChanged(nameof(NovaMaska));
                }
            }
        }

        public bool ZobrazeniMasky
        {
            get
            {
                return _zobrazeniMasky;
            }

            set
            {
                if(_zobrazeniMasky != value)
                {
                    _zobrazeniMasky = value;
                    OnPropertyChanged(nameof(ZobrazeniMasky));
                }
            }
        }

        public ObservableCollection<Opravneni> SeznamUzivatelu
        {
            get
            {
                return _seznamUzivatelu;
            }

            set
            {
                if(_seznamUzivatelu != value)
                {
                    _seznamUzivatelu = value;
                    OnPropertyChanged(nameof(SeznamUzivatelu));
                }
            }
        }

        public Opravneni Uzivatel
        {
            get
            {
                return _uzivatel;
            }

            set
            {
                if(_uzivatel != value)
                {
                    _uzivatel = value;
                    OnPropertyChanged(nameof(Uzivatel));
                }
            }
        }

        public bool ZobrazenyZadaniOsob
        {
            get
            {
                return _zobrazenyZadaniOsob;
            }

            set
            {
                if(_zobrazenyZadaniOsob != value)
                {
                    _zobrazenyZadaniOsob = value;
                    OnPropertyChanged(nameof(ZobrazenyZadaniOsob));
                }
            }
        }

        public bool EditaceUzivatele
        {
            get
            {
                return _editaceUzivatele;
            }

            set
            {
                if(_editaceUzivatele != value)
                {
                    _editaceUzivatele = value;
                    OnPropertyChanged(nameof(EditaceUzivatele));
                }
            }
        }

        public string FiltrJmeno
        {
            get
            {
                return _filtrJmeno;
            }

            set
            {
                if(_filtrJmeno != value)
                {
                    _filtrJmeno = value;
                    OnPropertyChanged(nameof(FiltrJmeno));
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
        #endregion

        #region constructor
        public AdministraceViewModel()
        {
            // This load runs alongside the rest of the constructor, so SeznamMasek and
            // SeznamUzivatelu are null until the task sets them.
            Task.Run(() =>
            {
                IsBusy = true;
                NacteniMasek();
                SeznamUzivatelu = Opravneni.SelectUzivatele();
                IsBusy = false;
            });

            // 1 is the first-day checklist and 2 the rules; the sub-model stamps this number on
            // each new question.
            PrvniDen = new AdministraceCheckListuViewModel(1);
            Pravidla = new AdministraceCheckListuViewModel(2);

            ZpetNaUvodCommand = new RelayCommand(param => Zpet());

            PridatMaskuCommand = new RelayCommand(param => PridatMasku());
            EditovatMaskuCommand = new RelayCommand<MaskaStanic>(param => EditovatMasku(param));
            SmazatMaskuCommand = new RelayCommand<MaskaStanic>(param => SmazatMasku(param));
            UlozitMaskuCommand = new RelayCommand(param => UlozitMasku());
            // Closing discards NovaMaska's edits, because it holds copies or a new mask that is
            // not in SeznamMasek.
            ZavritMaskuCommand = new RelayCommand(param => ZobrazeniMasky = false);
            // Appends an empty row; if the row is still empty, UlozitMasku's filter drops it again
            // on save.
            PridatRadekStaniceCommand = new RelayCommand(param => NovaMaska.seznamStanic.Add(new Stanice()));
            OdebratRadekStaniceCommand = new RelayCommand<Stanice>(param => OdebratRadekStanice(param));

            VlozitNovehoUzivateleCommand = new RelayCommand(param => VlozitNovehoUzivatele());
            EditovatUzivateleCommand = new RelayCommand<Opravneni>(param => EditovatUzivatele(param));
            SmazatUzivateleCommand = new RelayCommand<Opravneni>(param => SmazatUzivatele(param));
            UlozitUzivateleCommand = new RelayCommand(param => UlozitUzivatele());
            SchovatZadaniUzivateleCommand = new RelayCommand(param => SchovatZadaniUzivatele());
            PouzitFiltrCommand = new RelayCommand(param => PouzitFiltr());
            ZrusitFiltrCommand = new RelayCommand(param => ZrusitFiltr());
        }
        #endregion

        #region methods
        /// <summary>
        /// Shows the message for 3 seconds without blocking the page.
        /// </summary>
        private void ZobrazitChybu(string popis)
        {
            // The text is set before the flag, so it is in place when Chyba turns true. A second
            // call within 3 seconds replaces the text, but the first task still clears Chyba 3
            // seconds after it started.
            ChybaPopis = popis;
            Task.Run(() =>
            {
                Chyba = true;
                Thread.Sleep(3000);
                Chyba = false;
            });
        }
        #endregion

        #region masky stanic
        private void NacteniMasek()
        {
            // Masks and all their stations come from two queries, and each mask then takes the
            // stations whose idMasky matches its id. For example, stations with idMasky 4, 4 and 7
            // give mask 4 two rows and mask 7 one; a station whose mask is not listed is left out.
            ObservableCollection<MaskaStanic> masky = MaskaStanic.SelectMasky();
            ObservableCollection<Stanice> stanice = Stanice.SelectStaniceMasek(masky);

            foreach (MaskaStanic maska in masky)
                maska.seznamStanic = new ObservableCollection<Stanice>(stanice.Where(d => d.idMasky == maska.id));

            // Assigned last, so the page sees the new list only after every mask has its stations.
            SeznamMasek = masky;
        }

        private void PridatMasku()
        {
            seznamProSmazaniStanic = new ObservableCollection<Stanice>();
            // A new mask starts with its id unset and with one empty station row to fill in.
            NovaMaska = new MaskaStanic { seznamStanic = new ObservableCollection<Stanice> { new Stanice() } };
            ZobrazeniMasky = true;
        }

        private void EditovatMasku(MaskaStanic maska)
        {
            // The form edits copies, so closing it without saving leaves the list as it was.
            seznamProSmazaniStanic = new ObservableCollection<Stanice>();
            NovaMaska = new MaskaStanic
            {
                id = maska.id,
                idUseku = maska.idUseku,
                nazev = maska.nazev,
                seznamStanic = new ObservableCollection<Stanice>(maska.seznamStanic.Select(d => new Stanice { id = d.id, nazev = d.nazev, idMasky = d.idMasky }))
            };
            ZobrazeniMasky = true;
        }

        private void OdebratRadekStanice(Stanice radek)
        {
            // Only a saved station has a row to delete.
            if (radek.id != 0) seznamProSmazaniStanic.Add(radek);
            // Only the form's own copy of the station list changes here.
            NovaMaska.seznamStanic.Remove(radek);
        }

        private void UlozitMasku()
        {
            // A blank name stops the save before any database work, and the form stays open.
            if (string.IsNullOrEmpty(NovaMaska.nazev))
            {
                ZobrazitChybu("Vyplňte název masky");
                return;
            }

            // The mask, stations and deletions are captured in locals before the task, so the
            // worker saves this form's data even if the form is reopened meanwhile (reopening
            // replaces seznamProSmazaniStanic).
            MaskaStanic maska = NovaMaska;
            // New rows left empty are not saved.
            ObservableCollection<Stanice> stanice = new ObservableCollection<Stanice>(maska.seznamStanic.Where(d => d.id != 0 || !string.IsNullOrEmpty(d.nazev)));
            // Holds the removed saved stations as collected, with no filtering.
            ObservableCollection<Stanice> smazat = seznamProSmazaniStanic;

            Task.Run(() =>
            {
                IsBusy = true;
                // The returned mask replaces the local one, so a new mask's stations are saved
                // under the id the insert gave it.
                maska = MaskaStanic.VlozitMasku(maska);

                // id 0 means the mask was not saved, so neither are its stations.
                if (maska.id != 0)
                {
                    Stanice.VlozitStanice(stanice, maska.id);
                    // Deletions run after the inserts, and only when the form removed saved rows.
                    if (smazat.Count > 0) Stanice.SmazatStanice(smazat);

                    // The whole list is reloaded rather than patched, so SeznamMasek gets fresh
                    // objects that carry the saved ids.
                    NacteniMasek();
                    ZobrazeniMasky = false;
                }
                IsBusy = false;
            });
        }

        private void SmazatMasku(MaskaStanic maska)
        {
            // The row leaves the list only when the delete reports success.
            if (MaskaStanic.SmazatMasku(maska.id)) SeznamMasek.Remove(maska);
        }
        #endregion

        #region uzivatele
        private void VlozitNovehoUzivatele()
        {
            // Cleared so that the save takes the insert path.
            EditaceUzivatele = false;
            // 2 is the user role, as KompetencniMatice's ERole.Uzivatel gives a new user. Oddělení is
            // not required, and VlozitUzivatele can't send a null, so it starts empty.
            Uzivatel = new Opravneni { role = 2, oddeleni = "" };
            ZobrazenyZadaniOsob = true;
        }

        private void EditovatUzivatele(Opravneni uzivatel)
        {
            // Only the role can be changed (EditaceUzivatele saves nothing else).
            EditaceUzivatele = true;
            // The form binds to the listed object itself, so a role change shows in the list as
            // soon as it is made, saved or not.
            Uzivatel = uzivatel;
            ZobrazenyZadaniOsob = true;
        }

        private void SchovatZadaniUzivatele()
        {
            EditaceUzivatele = false;
            ZobrazenyZadaniOsob = false;
            // Clearing Uzivatel along with the flags means that each opening of the form sets its
            // object anew.
            Uzivatel = null;
        }

        private void UlozitUzivatele()
        {
            // Validation runs before both paths, so an edit also needs all four fields filled.
            if (!KontrolaUzivatele())
            {
                ZobrazitChybu("Vyplňte NT, jméno, příjmení a e-mail");
                return;
            }

            if (EditaceUzivatele)
            {
                // On failure the form stays open with the user's changes in place.
                if (Opravneni.EditaceUzivatele(Uzivatel)) SchovatZadaniUzivatele();
                else ZobrazitChybu("Nastala chyba při ukládání");
            }
            else
            {
                // The database keeps the NT in lower case, so the list compares it so too.
                Uzivatel.nt = Uzivatel.nt.ToLower();

                // On failure the form stays open, and the NT is already lower-cased.
                if (!Opravneni.VlozitUzivatele(Uzivatel))
                {
                    ZobrazitChybu("Nastala chyba při ukládání");
                    return;
                }

                // Saving an NT already listed only changes its role (VlozitUzivatele updates it).
                Opravneni ulozeny = SeznamUzivatelu.FirstOrDefault(d => d.nt == Uzivatel.nt);
                // The lookup uses the lower-cased NT. For example, typing "ABC1" saves "abc1"; if
                // a row "abc1" is listed, it only takes the new role and the form object is
                // dropped.
                if (ulozeny == null) SeznamUzivatelu.Add(Uzivatel);
                else ulozeny.role = Uzivatel.role;

                SchovatZadaniUzivatele();
            }
        }

        private void SmazatUzivatele(Opravneni uzivatel)
        {
            // The user is deleted by NT, and the row leaves the list only on success.
            if (Opravneni.SmazatUzivatele(uzivatel.nt)) SeznamUzivatelu.Remove(uzivatel);
        }

        private bool KontrolaUzivatele()
        {
            // Each of the four fields must be non-empty; a value of spaces alone passes.
            if (string.IsNullOrEmpty(Uzivatel.jmeno)) return false;
            else if (string.IsNullOrEmpty(Uzivatel.prijmeni)) return false;
            else if (string.IsNullOrEmpty(Uzivatel.email)) return false;
            else if (string.IsNullOrEmpty(Uzivatel.nt)) return false;
            else return true;
        }

        private void PouzitFiltr()
        {
            // The SQL holds only the department; the typed name filters the rows that come back.
            string sqlStr = "SELECT * FROM Opravneni WHERE nt IS NOT NULL AND idUseku = " + Settings.Default.idUseku.ToString() + " ORDER BY prijmeni";
            // Read once here, so typing during the query does not change the filter it uses.
            string filtr = FiltrJmeno;

            Task.Run(() =>
            {
                IsBusy = true;
                // The department's users are fetched, then only those whose "surname name" matches
                // the filter are kept; the result replaces the list as a new collection.
                SeznamUzivatelu = new ObservableCollection<Opravneni>(
                    Opravneni.SelectFiltrovaniUzivatele(sqlStr).Where(d => OdpovidaFiltru(d.prijmeni + " " + d.jmeno, filtr)));
                IsBusy = false;
            });
        }

        /// <summary>
        /// The words of the filter must appear in this order, in any case, e.g. "nov j" finds "Novák Jan".
        /// </summary>
        private static bool OdpovidaFiltru(string jmeno, string filtr)
        {
            // An empty or whitespace-only filter keeps every row.
            if (string.IsNullOrWhiteSpace(filtr)) return true;

            // Each word is escaped and the words are joined with .*, so "nov j" becomes nov.*j and
            // regex characters in the typed text match literally. A double space yields an empty
            // word, which only adds another .* joint, e.g. "a  b" gives a.*.*b.
            string vzor = string.Join(".*", filtr.Split(' ').Select(d => Regex.Escape(d)));
            // The match is unanchored, so the first word may start anywhere in the name; "ov j"
            // also matches "Novák Jan". IgnoreCase folds only letter case, not accents.
            return Regex.IsMatch(jmeno, vzor, RegexOptions.IgnoreCase);
        }

        private void ZrusitFiltr()
        {
            // The text is cleared at once, and the full list is loaded with SelectUzivatele, the
            // same call the constructor uses.
            FiltrJmeno = "";
            Task.Run(() =>
            {
                IsBusy = true;
                SeznamUzivatelu = Opravneni.SelectUzivatele();
                IsBusy = false;
            });
        }
        #endregion
    }
}
