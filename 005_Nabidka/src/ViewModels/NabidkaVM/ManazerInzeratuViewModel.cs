/*
 * Backs the notice board page. NactiData and Filtrovat fill SeznamInzeratu on a worker task, with
 * IsBusy raised around each load, and the other commands act on the row held in VybranyInzerat.
 * Filtrovat puts only the type into the SQL text and narrows the returned rows by status and typed
 * text in memory. New, edit and response windows open modally through OtevritOkno, so each caller
 * reads a window's result only after it closes. An edit reloads the whole board afterwards, while
 * a response or a delete changes only the in-memory object or list, and only once the database
 * call reports success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using KompetencniMatice.Models;
using Nabidka.Commands;
using Nabidka.DialogWindows;
using Nabidka.ViewModels.PoptavkaVM;
using Nabidka.ViewModels.ZamestnanecVM;
using Nabidka.Views.ZamestnanecView;

namespace Nabidka.ViewModels.NabidkaVM
{
    /// <summary>
    /// Start page of the module: the board of notices.
    /// </summary>
    class ManazerInzeratuViewModel : ViewModelBase, IPageViewModel
    {
        public string Name => "ManazerInzeratu";

        private bool _isBusy;
        /// <summary>
        /// Set to true and back to false around each worker-task load in NactiData and Filtrovat.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                // PropertyChanged is raised only on a real change, so bindings don't refresh when
                // the same value is set again; every property in this class follows this pattern.
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged("IsBusy");
                }
            }
        }

        private ObservableCollection<Inzerat> _seznamInzeratu;
        /// <summary>
        /// Each load or filter replaces the whole collection, so the view gets one PropertyChanged
        /// for the new list, while a delete removes from the current one in place.
        /// </summary>
        public ObservableCollection<Inzerat> SeznamInzeratu
        {
            get { return _seznamInzeratu; }
            set
            {
                if (_seznamInzeratu != value)
                {
                    _seznamInzeratu = value;
                    OnPropertyChanged("SeznamInzeratu");
                }
            }
        }

        private Inzerat _vybranyInzerat;
        /// <summary>
        /// This is the row the commands act on: delete, response and detail do nothing when it is
        /// null, and edit then only reloads the board.
        /// </summary>
        public Inzerat VybranyInzerat
        {
            get { return _vybranyInzerat; }
            set
            {
                if (_vybranyInzerat != value)
                {
                    _vybranyInzerat = value;
                    OnPropertyChanged("VybranyInzerat");
                }
            }
        }

        #region Filtr
        /// <summary>
        /// The select of Inzerat.SelectInzeraty, for SelectFiltrovaneInzeraty (same 54 columns, same order).
        /// </summary>
        const string SelectInzeratu = "SELECT a.id, a.datumVytvoreni, a.datumOd, a.datumDo, a.casOd, a.casDo, a.duvod, " +
                            "b.id, b.jmeno, b.prijmeni, b.osCislo, b.pohlavi, b.stredisko, b.smenovyModel, b.pozice, " +
                            "c.id, c.jmeno, c.stredisko, c.oddeleni, c.usek, c.klapka, c.mobil, c.email, c.pozice, c.smenovyModel, c.zavod, c.hala, c.vchod, c.mistoVyzvednuti, c.uzivatel, " +
                            "d.id, d.jmeno, d.stredisko, d.oddeleni, d.usek, d.klapka, d.mobil, d.email, d.pozice, d.smenovyModel, d.zavod, d.hala, d.vchod, d.mistoVyzvednuti, d.uzivatel, " +
                            "a.typ, a.ntReagujiciho, a.status, c.idUseku, a.smenovyModel, a.pohlavi, a.pozice, b.idUseku, a.dobaReakce " +
                            "FROM Inzerat_Inzerat AS a " +
                            "LEFT JOIN Zamestnanec AS b ON b.id = a.idZam " +
                            "JOIN Inzerat_KontaktniOsoba AS c ON c.id = a.idZadavajiciho " +
                            "LEFT JOIN Inzerat_KontaktniOsoba AS d ON d.id = a.idReagujiciho " +
                            "WHERE a.ukonceno = 0";

        /// <summary>
        /// 0 = all, 1 = offers, 2 = requests (index of the combobox)
        /// </summary>
        private int _filtrTyp;
        /// <summary>
        /// Filtrovat reads this when it runs, so setting it alone does not refilter the board.
        /// </summary>
        public int FiltrTyp
        {
            get { return _filtrTyp; }
            set { if (_filtrTyp != value) { _filtrTyp = value; OnPropertyChanged("FiltrTyp"); } }
        }

        /// <summary>
        /// 0 = all, 1 = running, 2 = answered, 3 = expired (index of the combobox)
        /// </summary>
        private int _filtrStatus;
        public int FiltrStatus
        {
            get { return _filtrStatus; }
            set { if (_filtrStatus != value) { _filtrStatus = value; OnPropertyChanged("FiltrStatus"); } }
        }

        /// <summary>
        /// Typed text searched in the poster, employee, position and reason
        /// </summary>
        private string _filtrText;
        public string FiltrText
        {
            get { return _filtrText; }
            set { if (_filtrText != value) { _filtrText = value; OnPropertyChanged("FiltrText"); } }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each command ignores its parameter and calls the handler below, and none is given a
        /// can-execute predicate, so the guards sit inside the handlers.
        /// </summary>
        public RelayCommand FiltrovatCommand { get; private set; }
        public RelayCommand ZrusitFiltrCommand { get; private set; }
        public RelayCommand SmazatInzeratCommand { get; private set; }
        public RelayCommand NovaNabidkaCommand { get; private set; }
        public RelayCommand NovaPoptavkaCommand { get; private set; }
        public RelayCommand UpravitInzeratCommand { get; private set; }
        public RelayCommand ReagovatCommand { get; private set; }
        public RelayCommand DetailZamCommand { get; private set; }
        #endregion

        public ManazerInzeratuViewModel()
        {
            FiltrovatCommand = new RelayCommand((param) => Filtrovat());
            ZrusitFiltrCommand = new RelayCommand((param) => ZrusitFiltr());
            SmazatInzeratCommand = new RelayCommand((param) => SmazatInzerat());
            // The new offer and new request windows get a view model built without a notice,
            // unlike the edit path in UpravitInzerat.
            NovaNabidkaCommand = new RelayCommand((param) => OtevritOkno(new NovaNabidkaWindow(), new NovaNabidkaViewModel()));
            NovaPoptavkaCommand = new RelayCommand((param) => OtevritOkno(new NovaPoptavkaWindow(), new NovaPoptavkaViewModel()));
            UpravitInzeratCommand = new RelayCommand((param) => UpravitInzerat());
            ReagovatCommand = new RelayCommand((param) => Reagovat());
            DetailZamCommand = new RelayCommand((param) => ZobrazitDetailZam());
        }

        /// <summary>
        /// Loads the notices on a worker task.
        /// </summary>
        public void NactiData()
        {
            // Task.Run returns at once, so callers such as ZrusitFiltr and UpravitInzerat do not
            // wait for the new list.
            Task.Run(() =>
            {
                IsBusy = true;
                // The whole list is replaced, which also brings back any notices that an earlier
                // filter dropped.
                SeznamInzeratu = Inzerat.SelectInzeraty();
                IsBusy = false;
            });
        }

        /// <summary>
        /// Only the chosen type goes into the SQL text; the status and the typed text filter the returned rows.
        /// </summary>
        void Filtrovat()
        {
            Task.Run(() =>
            {
                IsBusy = true;
                // FiltrTyp is an int, so only digits are appended: with FiltrTyp 2 the query ends
                // in WHERE a.ukonceno = 0 AND a.typ = 2, and 0 adds nothing, which keeps all
                // types.
                string sqlStr = SelectInzeratu + (FiltrTyp > 0 ? " AND a.typ = " + FiltrTyp : "");
                // Status 0 keeps every row; otherwise a row stays only when its status equals the
                // combobox index, so 3 keeps only expired notices.
                IEnumerable<Inzerat> inzeraty = Inzerat.SelectFiltrovaneInzeraty(sqlStr).Where(d => FiltrStatus == 0 || d.status == FiltrStatus);
                // The text is read once into a local, so the deferred queries below use one value
                // even if FiltrText changes while they run.
                string text = FiltrText;
                // Blank or whitespace-only text skips this filter. Otherwise a row stays when the
                // poster's name, the employee's display name, the position or the reason contains
                // the trimmed text, ignoring case under the current culture. The employee comes
                // from a LEFT JOIN and may be missing, so it is read with ?., and null fields
                // never match.
                if (!string.IsNullOrWhiteSpace(text))
                    inzeraty = inzeraty.Where(d => new[] { d.zadavajici.jmeno, d.zamestnanec?.zobrazeneJmeno, d.pozice, d.duvod }
                                                   .Any(s => s != null && s.Contains(text.Trim(), StringComparison.CurrentCultureIgnoreCase)));
                // The LINQ chain is deferred, so building the collection here runs the query and
                // both filters on the worker task.
                SeznamInzeratu = new ObservableCollection<Inzerat>(inzeraty);
                IsBusy = false;
            });
        }

        void ZrusitFiltr()
        {
            // All three filters are reset, and then the unfiltered list is loaded through
            // NactiData rather than Filtrovat.
            FiltrTyp = 0;
            FiltrStatus = 0;
            FiltrText = null;
            NactiData();
        }

        void SmazatInzerat()
        {
            if (VybranyInzerat == null)
                return;

            WarningWindow d = new WarningWindow();
            d.Owner = Application.Current.MainWindow;
            d.TextVarovani = "Opravdu chcete smazat tento inzerát?" + Environment.NewLine + "Data budou ztracena!!!";
            // ShowDialog blocks until the warning closes, and only then is d.OK read.
            d.ShowDialog();

            // The row is deleted from the database first, then removed from the list
            if (d.OK && Inzerat.SmazatInzarat(VybranyInzerat.id))
                SeznamInzeratu.Remove(VybranyInzerat);
        }

        /// <summary>
        /// Opens a window of a new or edited notice; a new notice comes back to the board through ZpetSInzeratem or ZpetSInzeraty.
        /// </summary>
        void OtevritOkno(Window okno, object viewModel)
        {
            // DataContext is set before ShowDialog so the bindings see the view model when the
            // window opens. ShowDialog blocks until the window closes, which Reagovat relies on to
            // read okno.reagovat afterwards.
            okno.DataContext = viewModel;
            okno.Owner = Application.Current.MainWindow;
            okno.ShowDialog();
        }

        /// <summary>
        /// The window edits the chosen notice itself, so the board is loaded again when it closes:
        /// an edit closed without saving must not stay on it.
        /// </summary>
        void UpravitInzerat()
        {
            // Typ 1 opens the offer window; a chosen notice of any other type opens the request
            // window.
            if (VybranyInzerat != null && VybranyInzerat.typ == 1)
                OtevritOkno(new NovaNabidkaWindow(), new NovaNabidkaViewModel(VybranyInzerat));
            else if (VybranyInzerat != null)
                OtevritOkno(new NovaPoptavkaWindow(), new NovaPoptavkaViewModel(VybranyInzerat));
            // This runs whether or not a notice was chosen.
            NactiData();
        }

        /// <summary>
        /// Response to a running notice, confirmed in its dialog; once it is stored the board shows
        /// status 2.
        /// </summary>
        void Reagovat()
        {
            // The notice is held in a local so that every step below works on the same object.
            Inzerat inzerat = VybranyInzerat;
            // Only status 1 (running) can be answered; answered or expired notices stop here.
            if (inzerat == null || inzerat.status != 1)
                return;

            if (inzerat.typ == 1)
            {
                ReakceNaNabidkuViewModel reakce = new ReakceNaNabidkuViewModel(inzerat);
                ReakceNaNabidkuWindow okno = new ReakceNaNabidkuWindow();
                OtevritOkno(okno, reakce);
                // Nothing is stored unless all three hold: the window's reagovat flag is set, a
                // responder was chosen, and the view model reports no ChybaReakce.
                if (okno.reagovat && reakce.Reagujici != null && !reakce.ChybaReakce)
                {
                    // The responder is put on the notice before the store call, which is given the
                    // whole notice.
                    inzerat.reagujici = reakce.Reagujici;
                    // Status becomes 2 only when the call returns true, which updates the row in
                    // the current list without a reload.
                    if (Inzerat.ReagovatNaNabidku(inzerat))
                        inzerat.status = 2;
                }
            }
            else
            {
                ReakceNaPoptavkuViewModel reakce = new ReakceNaPoptavkuViewModel(inzerat);
                ReakceNaPoptavkuWindow okno = new ReakceNaPoptavkuWindow();
                OtevritOkno(okno, reakce);
                // Answering a request also needs the employee offered in reply, which is put on
                // the notice as zamestnanec before the store call.
                if (okno.reagovat && reakce.Reagujici != null && reakce.ZamestnanecNaPoptavku != null && !reakce.ChybaReakce)
                {
                    inzerat.reagujici = reakce.Reagujici;
                    inzerat.zamestnanec = reakce.ZamestnanecNaPoptavku;
                    if (Inzerat.ReagovatNaPoptavku(inzerat))
                        inzerat.status = 2;
                }
            }
        }

        /// <summary>
        /// Detail of the notice's employee: departments, competences and lending history.
        /// </summary>
        void ZobrazitDetailZam()
        {
            // Notices without an employee open nothing.
            if (VybranyInzerat != null && VybranyInzerat.zamestnanec != null)
                OtevritOkno(new DetailZam(), new DetailZamViewModel(VybranyInzerat.zamestnanec));
        }
    }
}
