/*
 * Runs the department's employee list page: it loads employees on worker tasks, filters them by
 * active state in SQL and by typed name in memory, and acts on the selected employee. The
 * constructor builds commands that either call private methods or raise the static OtevritStranku
 * event with a new page view model for the host to show. VybranyZam is the state most commands
 * read, and those commands do nothing while it is null. Loading replaces SeznamZam as a whole,
 * while finishing and deleting edit the current collection in place. NactiOpravneni sets
 * JeAdministrator, which the administration command checks.
 */
using eTraining.Commands;
using eTraining.Models;
using eTraining.Properties;
using eTraining.ViewModels.AdministraceVM;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace eTraining.ViewModels.ZamVM
{
    /// <summary>
    /// The employees page: the department's employees with their training stage.
    /// </summary>
    public class ManazerZamViewModel : ViewModelBase, IPageViewModel
    {
        public delegate void EventHandlerZpet();
        public delegate void EventHandlerZpetSNovymZam(Zamestnanec zam);
        /// <summary>
        /// Signature of OtevritStranku: the page view model the host should show next.
        /// </summary>
        public delegate void EventHandlerOtevritStranku(IPageViewModel stranka);

        #region events
        /// <summary>
        /// Asks the host to show another page (employee form, training card); static like the pages' other events.
        /// </summary>
        public static event EventHandlerOtevritStranku OtevritStranku = delegate { };
        #endregion

        #region fields
        private ObservableCollection<Zamestnanec> _seznamZam;
        private Zamestnanec _vybranyZam;
        private bool _isBusy;
        private string _filtrJmeno;
        /// <summary>
        /// When false, the filter query adds a.aktivni = 1, and finishing an employee also removes
        /// them from the shown list.
        /// </summary>
        private bool _vcetneUkoncenych;
        #endregion

        #region commands
        public RelayCommand PouzitFiltrCommand { get; private set; }
        public RelayCommand ZrusitFiltrCommand { get; private set; }
        public RelayCommand NovyZamCommand { get; private set; }
        public RelayCommand UpravitZamCommand { get; private set; }
        public RelayCommand UkoncitZamCommand { get; private set; }
        public RelayCommand ObnovitZamCommand { get; private set; }
        public RelayCommand SmazatZamCommand { get; private set; }
        public RelayCommand KartaZamCommand { get; private set; }
        public RelayCommand OtevritInstrukceCommand { get; private set; }
        public RelayCommand OtevritPriruckyCommand { get; private set; }
        public RelayCommand OtevritManualCommand { get; private set; }
        public RelayCommand AdministraceCommand { get; private set; }
        #endregion

        #region properties
        public string Name
        {
            get
            {
                return "ManazerZam";
            }
        }

        public ObservableCollection<Zamestnanec> SeznamZam
        {
            get
            {
                return _seznamZam;
            }

            set
            {
                if(_seznamZam != value)
                {
                    _seznamZam = value;
                    OnPropertyChanged(nameof(SeznamZam));
                }
            }
        }

        /// <summary>
        /// The employee the selection-based commands act on; null means none is chosen, and those
        /// commands then return without doing anything.
        /// </summary>
        public Zamestnanec VybranyZam
        {
            get
            {
                return _vybranyZam;
            }

            set
            {
                if(_vybranyZam != value)
                {
                    _vybranyZam = value;
                    OnPropertyChanged(nameof(VybranyZam));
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

        public bool VcetneUkoncenych
        {
            get
            {
                return _vcetneUkoncenych;
            }

            set
            {
                if(_vcetneUkoncenych != value)
                {
                    _vcetneUkoncenych = value;
                    OnPropertyChanged(nameof(VcetneUkoncenych));
                }
            }
        }
        #endregion

        #region constructor
        public ManazerZamViewModel()
        {
            PouzitFiltrCommand = new RelayCommand(param => PouzitFiltr());
            ZrusitFiltrCommand = new RelayCommand(param => ZrusitFiltr());
            NovyZamCommand = new RelayCommand(param => OtevritStranku(new ZadaniZamViewModel()));
            // The form gets the selected employee, so it opens for editing rather than for a new
            // entry.
            UpravitZamCommand = new RelayCommand(param => { if (VybranyZam != null) OtevritStranku(new ZadaniZamViewModel(VybranyZam)); });
            UkoncitZamCommand = new RelayCommand(param => UkoncitZam());
            // The employee is marked active in memory only after the database call reports
            // success, and stays in the list either way.
            ObnovitZamCommand = new RelayCommand(param => { if (VybranyZam != null && Zamestnanec.ObnovitZamestance(VybranyZam)) VybranyZam.aktivni = true; });
            // The row leaves the list only when the delete call returns true, so a failed delete
            // keeps the list matching the database.
            SmazatZamCommand = new RelayCommand(param => { if (VybranyZam != null && Zamestnanec.SmazatZamestnance(VybranyZam.id)) SeznamZam.Remove(VybranyZam); });
            KartaZamCommand = new RelayCommand(param => { if (VybranyZam != null) OtevritStranku(new KartaZamViewModel(VybranyZam)); });
            OtevritInstrukceCommand = new RelayCommand(param => OtevritSoubor(Usek.SelectZaskolovaciInstrukcePath()));
            OtevritPriruckyCommand = new RelayCommand(param => OtevritSoubor(Usek.SelectPriruckyMAPath()));
            OtevritManualCommand = new RelayCommand(param => OtevritSoubor(Usek.SelecManualPath()));
            // JeAdministrator is false until the NactiOpravneni task has finished, so the command
            // does nothing before that.
            AdministraceCommand = new RelayCommand(param => { if (JeAdministrator) OtevritStranku(new AdministraceViewModel()); });
        }
        #endregion

        #region methods
        /// <summary>
        /// Loads the employees of Settings.Default.idUseku on a worker thread.
        /// </summary>
        public void NactiData()
        {
            // IsBusy and SeznamZam are set from the worker task, so bindings are notified from off
            // the UI thread.
            Task.Run(() =>
            {
                IsBusy = true;
                SeznamZam = Zamestnanec.SelectZam();
                IsBusy = false;
            });
        }

        private void PouzitFiltr()
        {
            // The same columns and order as Zamestnanec.SelectZam. Only the department id goes into
            // the text; the typed name filters the rows that come back.
            string sqlStr = "SELECT a.id, a.osCislo, a.jmeno, a.prijmeni, a.stredisko, a.datumNastupu, a.ulozil, a.casUlozeni, b.ocSkolitele, b.jmenoSkolitele" +
                            ", b.linka, b.uzavreno, b.uzavrenoDatum, b.poznamka, a.idUseku, b.terminZaskoleni, a.aktivni, a.pohlavi, a.smenovyModel, a.pozice, a.kategorie" +
                            " FROM Zamestnanec AS a" +
                            " JOIN Zaskoleni AS b" +
                            " ON b.idZam = a.id" +
                            " WHERE a.iduseku = " + Settings.Default.idUseku.ToString();
            // Example: with idUseku 5 and VcetneUkoncenych false, the text ends "WHERE a.iduseku =
            // 5 AND a.aktivni = 1", followed by the ORDER BY clause.
            if (!VcetneUkoncenych)
                sqlStr += " AND a.aktivni = 1";
            // Rows are sorted by b.uzavreno ascending, then the latest datumNastupu first, then by
            // surname.
            sqlStr += " ORDER BY b.uzavreno, a.datumNastupu DESC, a.prijmeni";

            // The text is copied before the task starts, so the filter uses what was typed at the
            // click even if the box changes while the query runs.
            string jmeno = FiltrJmeno;
            Task.Run(() =>
            {
                IsBusy = true;
                SeznamZam = FiltrovatPodleJmena(Zamestnanec.SelectFiltrovaniZamestnanci(sqlStr), jmeno);
                IsBusy = false;
            });
        }

        /// <summary>
        /// Keeps the employees whose display name (surname, then given name) contains the typed
        /// text, ignoring case. Example: "novák jan" keeps Novák Jan. An empty text keeps all.
        /// </summary>
        private static ObservableCollection<Zamestnanec> FiltrovatPodleJmena(ObservableCollection<Zamestnanec> seznam, string jmeno)
        {
            if (string.IsNullOrWhiteSpace(jmeno))
                return seznam;
            // Only the surrounding spaces are trimmed. A non-empty filter builds a new collection,
            // so SeznamZam's setter sees a different reference and raises its notification.
            return new ObservableCollection<Zamestnanec>(seznam.Where(z => z.zobrazeneJmeno.Contains(jmeno.Trim(), StringComparison.CurrentCultureIgnoreCase)));
        }

        private void ZrusitFiltr()
        {
            // Both filter inputs are reset before reloading, so the next PouzitFiltr again shows
            // active employees only.
            FiltrJmeno = "";
            VcetneUkoncenych = false;
            // NactiData uses SelectZam instead of the filter's SQL, so the list comes from the
            // same query as the first load.
            NactiData();
        }

        private void UkoncitZam()
        {
            // The database update runs first; the in-memory flag and the list change only when it
            // returns true.
            if (VybranyZam == null || !Zamestnanec.UkoncitZamestnance(VybranyZam))
                return;
            // Setting aktivni keeps a list that includes finished employees in step with the
            // database without a reload.
            VybranyZam.aktivni = false;
            // Without finished employees the list holds active ones only.
            if (!VcetneUkoncenych)
                SeznamZam.Remove(VybranyZam);
        }

        /// <summary>
        /// Opens a department's document with the program the system has for the file.
        /// </summary>
        private void OtevritSoubor(string cesta)
        {
            try
            {
                // UseShellExecute lets the system pick the program by the file's type; without it,
                // a document path could not be started as a process.
                Process.Start(new ProcessStartInfo(cesta) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file or no associated program, is shown to the
                // user instead of escaping from the command.
                MessageBox.Show(ex.Message, "Soubor nelze otevřít");
            }
        }
        #endregion

        #region administrace
        private bool _jeAdministrator;

        public bool JeAdministrator
        {
            get
            {
                return _jeAdministrator;
            }

            set
            {
                if(_jeAdministrator != value)
                {
                    _jeAdministrator = value;
                    OnPropertyChanged(nameof(JeAdministrator));
                }
            }
        }

        /// <summary>
        /// Only the department's administrator (role 1) may open the administration.
        /// </summary>
        public void NactiOpravneni()
        {
            Task.Run(() =>
            {
                // Only role 1 grants the right; any other value, including 0, leaves
                // JeAdministrator false.
                JeAdministrator = Opravneni.SelectOpravneniPodleUseku().role == 1;
            });
        }
        #endregion
    }
}
