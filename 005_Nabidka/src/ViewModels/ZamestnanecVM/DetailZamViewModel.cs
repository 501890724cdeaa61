/*
 * Shows the detail of one employee: their sections, the production areas and workplaces grouped by
 * section, and the notices the employee appears in. NactiData loads everything once on a
 * background task and keeps the full workplace and area lists in private fields. ZmenaUseku and
 * ZmenaUsekuNaAktualni only refilter those fields for a section, with no database call of their
 * own. Both therefore need NactiData to have finished, and when the employee is null nothing is
 * loaded.
 */
using KompetencniMatice.Commands;
using KompetencniMatice.Models;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Nabidka.ViewModels.ZamestnanecVM
{
    class DetailZamViewModel : ViewModelBase
    {
        /// <summary>
        /// All workplaces returned by Kompetentce.SelectVsechnyKompetenceZam for the employee, and
        /// all areas loaded for their area ids. NactiData fills both, and both section-switching
        /// methods reuse them.
        /// </summary>
        ObservableCollection<Pracoviste> seznamPracovist;
        ObservableCollection<OblastVyroby> seznamOblastiVse;

        public RelayCommand<int> ZmenaUsekuCommand { get; private set; }
        public RelayCommand ZmenaUsekuNaAktualniCommand { get; private set; }

        #region Properties
        /// <summary>
        /// Constant identifier of this view; it does not depend on the employee.
        /// </summary>
        public string Name
        {
            get { return "DetailView"; }
        }

        /// <summary>
        /// Je procházena databáze
        /// </summary>
        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set { if (_isBusy != value) { _isBusy = value; OnPropertyChanged("IsBusy"); } }
        }
        /// <summary>
        /// Zaměstnanec, pro který je detail zobrazen
        /// </summary>

        private Zamestnanec _zam;
        public Zamestnanec Zam
        {
            get { return _zam; }
            set { if (_zam != value) { _zam = value; OnPropertyChanged("Zam"); } }
        }

        /// <summary>
        /// Aktuální úsek zaměstnance, pro který je detail zobrazen
        /// </summary>
        private Usek _aktualniUsek;
        /// <summary>
        /// Set by NactiData from the employee's own section, as found among the loaded areas. The
        /// section-switching commands change SeznamOblasti but never this property.
        /// </summary>
        public Usek AktualniUsek
        {
            get { return _aktualniUsek; }
            set { if (_aktualniUsek != value) { _aktualniUsek = value; OnPropertyChanged("AktualniUsek"); } }
        }

        /// <summary>
        /// Seznam všech oblastí, pracovišť a kompetencí zaměstnance
        /// </summary>
        private ObservableCollection<OblastVyroby> _seznamOblasti;
        public ObservableCollection<OblastVyroby> SeznamOblasti
        {
            get { return _seznamOblasti; }
            set { if (_seznamOblasti != value) { _seznamOblasti = value; OnPropertyChanged("SeznamOblasti"); } }
        }

        /// <summary>
        /// Seznam všech úseků zaměstnance
        /// </summary>
        private ObservableCollection<Usek> _seznamUseku;
        public ObservableCollection<Usek> SeznamUseku
        {
            get { return _seznamUseku; }
            set { if (_seznamUseku != value) { _seznamUseku = value; OnPropertyChanged("SeznamUseku"); } }
        }

        /// <summary>
        /// Seznam všech inzerátů, ve kterých zaměstnanec vystupuje
        /// </summary>
        private ObservableCollection<Inzerat> _seznamHistorie;
        public ObservableCollection<Inzerat> SeznamHistorie
        {
            get { return _seznamHistorie; }
            set { if (_seznamHistorie != value) { _seznamHistorie = value; OnPropertyChanged("SeznamHistorie"); } }
        }
        #endregion

        /// <summary>
        /// Vytvoření nového detailu zaměstnance
        /// </summary>
        /// <param name="zamestnanec">Zaměstnanec, pro kterého bude detail zobrazen</param>
        public DetailZamViewModel(Zamestnanec zamestnanec)
        {
            // The commands are created before the null check, so they exist even when no employee
            // is given and nothing is loaded.
            ZmenaUsekuCommand = new RelayCommand<int>((param) => ZmenaUseku(param));
            ZmenaUsekuNaAktualniCommand = new RelayCommand((param) => ZmenaUsekuNaAktualni());

            if (zamestnanec != null)
            {
                Zam = zamestnanec;
                NactiData();
            }
        }

        /// <summary>
        /// Načtení základních dat do zobrazení
        /// </summary>
        private void NactiData()
        {
            // The load runs on a thread-pool task, and every property setter below is called from
            // that thread; IsBusy spans the whole load.
            if (Zam != null)
                Task.Run(() =>
                {
                    IsBusy = true;

                    SeznamUseku = Usek.SelectUsekyZam(Zam.id, Zam.idUseku);

                    // SeznamUseku has to be loaded first because it is passed into the competence
                    // query.
                    seznamPracovist = Kompetentce.SelectVsechnyKompetenceZam(Zam.id, Zam.idUseku, SeznamUseku);

                    var idOblastiVse = from d in seznamPracovist
                                       select d.idOblasti;

                    // Distinct keeps each area id once even when several workplaces share it;
                    // these ids are the input to the area query.
                    seznamOblastiVse = OblastVyroby.SelectVsechnyOblastiVyrobyZam(idOblastiVse.Distinct());

                    // At first only areas of the employee's own section are shown. Each gets the
                    // workplaces whose idOblasti equals its id, set on the area object itself, so
                    // the same objects in seznamOblastiVse carry them too.
                    SeznamOblasti = new ObservableCollection<OblastVyroby>((from d in seznamOblastiVse
                                                                            where d.idUseku == Zam.idUseku
                                                                            select d).ToList());
                    
                    foreach(var item in SeznamOblasti)
                    {
                        var tmpPracoviste = from d in seznamPracovist
                                            where d.idOblasti == item.id
                                            select d;
                        item.seznamPracovist = new ObservableCollection<Pracoviste>(tmpPracoviste.ToList());
                    }

                    // Distinct compares the anonymous (idUseku, nazevUseku) pairs by value, so
                    // repeated areas of one section collapse to one pair. If pairs still differ,
                    // say one id with two names, the loop leaves the last pair in AktualniUsek;
                    // with no area in the current section, AktualniUsek keeps its earlier value.
                    var useky = from d in seznamOblastiVse
                                where d.idUseku == Zam.idUseku
                                select new {
                                               d.idUseku,
                                               d.nazevUseku
                                           };
                    
                    foreach (var item in useky.Distinct())
                    {
                        AktualniUsek = new Usek()
                        {
                            id = item.idUseku,
                            nazev = item.nazevUseku
                        };
                    }

                    SeznamHistorie = Inzerat.SelectHistorieInzeratuZam(Zam.id);

                    IsBusy = false;
                });
        }

        /// <summary>
        /// Rebuilds SeznamOblasti for the employee's own section from the data NactiData kept,
        /// using the same filtering as the first display.
        /// </summary>
        private void ZmenaUsekuNaAktualni()
        {
            Task.Run(() =>
            {
                IsBusy = true;
                SeznamOblasti = new ObservableCollection<OblastVyroby>((from d in seznamOblastiVse
                                                                        where d.idUseku == Zam.idUseku
                                                                        select d).ToList());
                foreach (var item in SeznamOblasti)
                {
                    var tmpPracoviste = from d in seznamPracovist
                                        where d.idOblasti == item.id
                                        select d;
                    item.seznamPracovist = new ObservableCollection<Pracoviste>(tmpPracoviste.ToList());
                }
                IsBusy = false;
            });
        }

        /// <summary>
        /// Example: with areas of sections 1 and 2 loaded, ZmenaUseku(2) shows only section 2's
        /// areas, each with its workplaces reattached. An id with no loaded area gives an empty
        /// list.
        /// </summary>
        private void ZmenaUseku(int idUseku)
        {
            Task.Run(() =>
            {
                IsBusy = true;
                SeznamOblasti = new ObservableCollection<OblastVyroby>((from d in seznamOblastiVse
                                                                        where d.idUseku == idUseku
                                                                        select d).ToList());
                foreach (var item in SeznamOblasti)
                {
                    var tmpPracoviste = from d in seznamPracovist
                                        where d.idOblasti == item.id
                                        select d;
                    item.seznamPracovist = new ObservableCollection<Pracoviste>(tmpPracoviste.ToList());
                }
                IsBusy = false;
            });
        }

    }
}
