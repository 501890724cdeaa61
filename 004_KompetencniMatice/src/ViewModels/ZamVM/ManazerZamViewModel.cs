using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using KompetencniMatice.Commands;
using KompetencniMatice.DialogWindows;
using KompetencniMatice.Models;
using KompetencniMatice.Properties;
using KompetencniMatice.ViewModels.AdministraceVM;

namespace KompetencniMatice.ViewModels.ZamVM
{
    /// <summary>
    /// Start page of the module: the department's production areas and employees.
    /// </summary>
    public class ManazerZamViewModel : ViewModelBase, IPageViewModel
    {
        public string Name => "ManazerZam";

        /// <summary>
        /// Asks the host to show a page opened from here; the host subscribes once.
        /// </summary>
        public event Action<IPageViewModel> ZobrazitStranku = delegate { };

        public RelayCommand<OblastVyroby> ZobrazitOblastCommand { get; private set; }
        public RelayCommand NovyZamCommand { get; private set; }
        public RelayCommand EditovatZamCommand { get; private set; }
        public RelayCommand ZobrazitDetailCommand { get; private set; }
        public RelayCommand ZobrazitDetailZamCommand { get; private set; }
        public RelayCommand NabidnoutZamCommand { get; private set; }
        public RelayCommand UkoncitZamCommand { get; private set; }
        public RelayCommand SmazatZamCommand { get; private set; }
        public RelayCommand PouzitFiltrCommand { get; private set; }
        public RelayCommand ZrusitFiltrCommand { get; private set; }
        public RelayCommand ZobrazitAdministraciCommand { get; private set; }

        /// <summary>
        /// The overview texts Kompetentce.UlozitZmenuKompetenceZprehledu understands: "-" for none,
        /// two characters for class 1, three for class 2, the dots giving the rating. Static, so the
        /// view's combo boxes hold them before their selection is bound.
        /// </summary>
        public static string[] SeznamPrehledu { get; } = { "-", "oo", "●o", "●●", "ooo", "●oo", "●●o", "●●●" };

        private string _filtrJmeno;
        public string FiltrJmeno
        {
            get { return _filtrJmeno; }
            set
            {
                if (_filtrJmeno == value) return;
                _filtrJmeno = value;
                OnPropertyChanged("FiltrJmeno");
            }
        }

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

        public ManazerZamViewModel()
        {
            ZobrazitOblastCommand = new RelayCommand<OblastVyroby>(param => ZobrazitOblast(param));
            PouzitFiltrCommand = new RelayCommand(param => PouzitFiltr());
            ZrusitFiltrCommand = new RelayCommand(param => ZrusitFiltr());
            NovyZamCommand = new RelayCommand(param => ZobrazitStranku(new ZadaniZamViewModel()));
            EditovatZamCommand = new RelayCommand(param => EditovatZam());
            ZobrazitDetailCommand = new RelayCommand(param => ZobrazitDetail());
            ZobrazitDetailZamCommand = new RelayCommand(param => ZobrazitDetailZam());
            NabidnoutZamCommand = new RelayCommand(param => NabidnoutZam());
            UkoncitZamCommand = new RelayCommand(param => UkoncitZam());
            SmazatZamCommand = new RelayCommand(param => SmazatZam());
            ZobrazitAdministraciCommand = new RelayCommand(param => ZobrazitStranku(new AdministraceControlViewModel()));
        }

        /// <summary>
        /// Loads the areas with their workplaces and the employees of Settings.Default.idUseku on a
        /// worker task. Loaded areas start hidden.
        /// </summary>
        public void NactiData()
        {
            Task.Run(() =>
            {
                IsBusy = true;
                SeznamOblasti = OblastVyroby.SelectOblastiVyrobyUseku();
                ObservableCollection<Pracoviste> seznamPracovist = Pracoviste.SelectPracovisteOblasti(SeznamOblasti);
                foreach (var item in SeznamOblasti)
                {
                    item.seznamPracovist = new ObservableCollection<Pracoviste>(seznamPracovist.Where(d => d.idOblasti == item.id));
                }
                SeznamZam = Zamestnanec.SelectZam(Settings.Default.idUseku);
                JeAdministrator = Opravneni.SelectOpravneniPodleUseku().role == (int)ERole.Administrator;
                IsBusy = false;
            });
        }

        #region administrace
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

        /// <summary>
        /// Called after the area's zobrazit was toggled. One area is shown at a time, so showing an
        /// area hides the others; the employees' competences then follow the shown area.
        /// </summary>
        private void ZobrazitOblast(OblastVyroby oblast)
        {
            foreach (var item in SeznamOblasti.Where(d => d != oblast && oblast.zobrazit))
            {
                item.zobrazit = false;
            }
            Task.Run(() =>
            {
                IsBusy = true;
                NactiKompetence();
                IsBusy = false;
            });
        }

        /// <summary>
        /// Gives each listed employee their competences at the workplaces of the shown area (one
        /// Pracoviste per employee and workplace), or none when no area is shown.
        /// </summary>
        private void NactiKompetence()
        {
            OblastVyroby oblast = SeznamOblasti?.FirstOrDefault(d => d.zobrazit);
            ObservableCollection<Pracoviste> kompetence = oblast == null ? new ObservableCollection<Pracoviste>()
                : Kompetentce.SelectKompetenceVsechDaneOblasti(oblast.seznamPracovist.Select(d => d.id).ToList());
            foreach (var zam in SeznamZam)
            {
                zam.zobrazenaOblastVyroby = oblast == null ? null : new OblastVyroby
                {
                    id = oblast.id,
                    nazev = oblast.nazev,
                    seznamPracovist = new ObservableCollection<Pracoviste>(kompetence.Where(d => d.kompetence.idZam == zam.id).OrderBy(d => d.nazev))
                };
            }
        }

        /// <summary>
        /// The SQL text holds only the department from the settings; the typed name or personal
        /// number filters the returned rows.
        /// </summary>
        private void PouzitFiltr()
        {
            string sqlStr = "SELECT a.id, a.osCislo, a.jmeno, a.prijmeni, a.stredisko, a.datumNastupu, a.pohlavi, " +
                "a.smenovyModel, a.pozice, a.kategorie, a.idUseku, a.idZapujcenehoUseku, COUNT(b.idZam), c.nazev " +
                "FROM Zamestnanec AS a " +
                "LEFT JOIN Inzerat_Inzerat as b on (b.idZam = a.id and b.ukonceno = 0) " +
                "LEFT JOIN Usek as c on c.id = a.idZapujcenehoUseku " +
                "WHERE (a.idUseku = " + Settings.Default.idUseku + " OR a.idZapujcenehoUseku = " + Settings.Default.idUseku + ") AND aktivni = 1 " +
                "GROUP BY a.id, a.osCislo, a.jmeno, a.prijmeni, a.stredisko, a.datumNastupu, a.pohlavi, a.smenovyModel, " +
                "a.pozice, a.kategorie, a.idUseku, a.idZapujcenehoUseku, b.idZam, c.nazev " +
                "ORDER BY prijmeni";
            string filtr = (FiltrJmeno ?? "").Trim();

            Task.Run(() =>
            {
                IsBusy = true;
                SeznamZam = new ObservableCollection<Zamestnanec>(Zamestnanec.SelectFiltrovaniZamestnanci(sqlStr)
                    .Where(d => (d.osCislo + " " + d.zobrazeneJmeno).IndexOf(filtr, StringComparison.CurrentCultureIgnoreCase) >= 0));
                NactiKompetence();
                IsBusy = false;
            });
        }

        private void EditovatZam()
        {
            if (VybranyZam != null) ZobrazitStranku(new ZadaniZamViewModel(VybranyZam));
        }

        private void ZobrazitDetail()
        {
            if (VybranyZam != null) ZobrazitStranku(new DetailViewModel(VybranyZam));
        }

        private void ZobrazitDetailZam()
        {
            if (VybranyZam != null) ZobrazitStranku(new DetailZamViewModel(VybranyZam));
        }

        /// <summary>
        /// Offers the chosen employee on the board in the offer window. A saved offer has its new
        /// id, and the list then shows the employee as offered.
        /// </summary>
        private void NabidnoutZam()
        {
            if (VybranyZam == null) return;
            Zamestnanec zam = VybranyZam;
            NabidkaZamViewModel nabidka = new NabidkaZamViewModel(zam);
            NabidkaZam okno = new NabidkaZam();
            okno.DataContext = nabidka;
            okno.Owner = Application.Current.MainWindow;
            okno.ShowDialog();
            if (nabidka.NovyInzerat.id != 0) zam.nabidnut = true;
        }

        /// <summary>
        /// Finishing makes the employee inactive, so they leave the list once it is saved.
        /// </summary>
        private void UkoncitZam()
        {
            if (VybranyZam != null && Zamestnanec.UkoncitZamestnance(VybranyZam)) SeznamZam.Remove(VybranyZam);
        }

        private void SmazatZam()
        {
            if (VybranyZam != null && Zamestnanec.SmazatZamestnance(VybranyZam.id)) SeznamZam.Remove(VybranyZam);
        }

        private void ZrusitFiltr()
        {
            FiltrJmeno = "";
            Task.Run(() =>
            {
                IsBusy = true;
                SeznamZam = Zamestnanec.SelectZam(Settings.Default.idUseku);
                NactiKompetence();
                IsBusy = false;
            });
        }
    }
}
