/*
 * Drives the dashboard: it finds the signed-in user, picks the active department, fills the Report
 * counts and exposes three commands. The constructor starts loading on a worker task and creates
 * the commands straight away, so bindings can see null PrihlasenyUz and AktivniUsek until that
 * task sets them. NactiReport needs AktivniUsek and runs at the end of start-up and again after
 * each department change. Zatmavit is true while a modal window opened by this class is showing.
 */
using eTraining.Commands;
using eTraining.Models;
using eTraining.ViewModels;
using Alsadex.Helpers;
using Alsadex.Models;
using Alsadex.Views;
using KompetencniMatice.Models;
using Usek = eTraining.Models.Usek;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Alsadex.ViewModels
{
    class MainWindowViewModel : ViewModelBase
    {
        private Uzivatel _prihlasenyUz;
        private KontaktniOsoba _kontakt;
        private Usek _aktivniUsek;
        private bool _zatmavit;

        public RelayCommand ZmenaUsekuCommand { get; private set; }
        public RelayCommand EditaceKontaktniOsobyCommand { get; private set; }
        public RelayCommand SpustitAplikaciCommand { get; private set; }

        public Uzivatel PrihlasenyUz
        {
            get
            {
                return _prihlasenyUz;
            }
            set
            {
                if (_prihlasenyUz == value)
                    return;
                _prihlasenyUz = value;
                OnPropertyChanged("PrihlasenyUz");
            }
        }

        public KontaktniOsoba Kontakt
        {
            get
            {
                return _kontakt;
            }
            set
            {
                if (_kontakt == value)
                    return;
                _kontakt = value;
                OnPropertyChanged("Kontakt");
            }
        }

        public Usek AktivniUsek
        {
            get
            {
                return _aktivniUsek;
            }
            set
            {
                if (_aktivniUsek == value)
                    return;
                _aktivniUsek = value;
                OnPropertyChanged("AktivniUsek");
            }
        }

        public bool Zatmavit
        {
            get
            {
                return _zatmavit;
            }
            set
            {
                if (_zatmavit == value)
                    return;
                _zatmavit = value;
                OnPropertyChanged("Zatmavit");
            }
        }

        private Report _aktReport = new Report();

        public Report AktReport
        {
            get
            {
                return _aktReport;
            }
            set
            {
                if (_aktReport == value)
                    return;
                _aktReport = value;
                OnPropertyChanged("AktReport");
            }
        }

        public MainWindowViewModel()
        {
            // Runs off the UI thread, and the order inside matters: the departments need ntUser
            // from the directory lookup, and AktivniUsek must be set before NactiReport, which
            // otherwise returns early.
            Task.Run(() =>
            {
                //načtení vyhledaného zaměstnance
                PrihlasenyUz = ActiveDirectory.VyhledejUzivatelePodleNT("usr01ab");
                PrihlasenyUz.seznamUseku = Usek.SelectUsekyPodleNT(PrihlasenyUz.ntUser);

                //nastavení výchozího aktivního U
                if (PrihlasenyUz.seznamUseku.Count > 0)
                {
                    // Reopens the department saved by ZmenaUseku. If that id is not among the
                    // user's departments the first one is used, so a saved id of 7 with
                    // departments 3 and 5 selects 3. An empty list leaves AktivniUsek null.
                    AktivniUsek = PrihlasenyUz.seznamUseku.Where(d => d.id == Properties.Settings.Default.idUseku).FirstOrDefault();
                    if (AktivniUsek == null)
                    {
                        AktivniUsek = PrihlasenyUz.seznamUseku.FirstOrDefault();
                    }
                }

                PrihlasenyUz.kontaktniOsoba = KontaktniOsoba.HledejKontaktPodleNT();
                NactiReport();
            });

            // Each command ignores its parameter and calls the matching private method.
            ZmenaUsekuCommand = new RelayCommand(param => this.ZmenaUseku());
            EditaceKontaktniOsobyCommand = new RelayCommand(param => EditaceKontaktniOsoby());
            SpustitAplikaciCommand = new RelayCommand(param => SpustitAplikaci());

        }

        private void ZmenaUseku()
        {
            // Saved so the next start reopens on this department, as the constructor picks it up
            // from settings. With no department selected there is nothing to save.
            if (AktivniUsek == null) return;
            Properties.Settings.Default.idUseku = AktivniUsek.id;
            Properties.Settings.Default.Save();

            // The settings are saved before the report reloads on a worker, so the count lookups
            // do not hold up the UI thread.
            Task.Run(() =>
            {
                NactiReport();
            });
        }

        private void EditaceKontaktniOsoby()
        {
            Zatmavit = true;

            // Edits go to a copy made field by field, so cancelling the dialog leaves
            // PrihlasenyUz.kontaktniOsoba unchanged. A field added to KontaktniOsoba must be
            // copied here as well, or it is lost on save.
            Kontakt = new KontaktniOsoba();
            Kontakt.jmeno = PrihlasenyUz.kontaktniOsoba.jmeno;
            Kontakt.oddeleni = PrihlasenyUz.kontaktniOsoba.oddeleni;
            Kontakt.stredisko = PrihlasenyUz.kontaktniOsoba.stredisko;
            Kontakt.usek = PrihlasenyUz.kontaktniOsoba.usek;
            Kontakt.zavod = PrihlasenyUz.kontaktniOsoba.zavod;
            Kontakt.hala = PrihlasenyUz.kontaktniOsoba.hala;
            Kontakt.vchod = PrihlasenyUz.kontaktniOsoba.vchod;
            Kontakt.mistoVyzvednuti = PrihlasenyUz.kontaktniOsoba.mistoVyzvednuti;
            Kontakt.pozice = PrihlasenyUz.kontaktniOsoba.pozice;
            Kontakt.smenovyModel = PrihlasenyUz.kontaktniOsoba.smenovyModel;
            Kontakt.mobil = PrihlasenyUz.kontaktniOsoba.mobil;
            Kontakt.klapka = PrihlasenyUz.kontaktniOsoba.klapka;
            Kontakt.uzivatel = PrihlasenyUz.kontaktniOsoba.uzivatel;
            Kontakt.email = PrihlasenyUz.kontaktniOsoba.email;


            EditaceKontaktniOsobyWindow win = new EditaceKontaktniOsobyWindow();
            // The dialog binds to this view model, so its inputs edit Kontakt. ShowDialog blocks
            // until the window sets ulozit and closes.
            win.DataContext = this;
            win.Owner = Application.Current.MainWindow;
            win.ShowDialog();

            // Only a save swaps in the copy and writes it with UpravitKontaktniOsobu, and the
            // in-memory user is updated before that call.
            if (win.ulozit)
            {
                PrihlasenyUz.kontaktniOsoba = Kontakt;
                KontaktniOsoba.UpravitKontaktniOsobu(Kontakt);
            }

            Zatmavit = false;
        }



        /// <summary>
        /// Each Report setter also raises the percentage notifications, so the bound values update
        /// as the counts arrive. Without a department (the user has none) the report stays empty.
        /// </summary>
        private void NactiReport()
        {
            if (AktivniUsek == null) return;
            //načtení počtů
            AktReport.pocetZam = AktivniUsek.pocetZam;
            // Each count comes from its own call. The department counts take AktivniUsek.id; the
            // advert counts do not.
            AktReport.pocetZaskolovanych = eTraining.Models.Zamestnanec.PocetOtevrenychZaskoleni(AktivniUsek.id);
            AktReport.pocetInzeratu = Inzerat.PocetOtevrenychInzeratu();
            AktReport.pocetMychInzeratu = Inzerat.PocetOtevrenychMychInzeratu("usr01ab");
            AktReport.pocetZapujcenychZam = KompetencniMatice.Models.Zamestnanec.PocetZapujcenychZam(AktivniUsek.id);
        }

        /// <summary>
        /// Starts no application: it only shows the shared ErrorWindow with a fixed warning, modal
        /// over the main window, with Zatmavit true for as long as the window is open.
        /// </summary>
        private void SpustitAplikaci()
        {
            Zatmavit = true;

            eTraining.Helpers.ErrorWindow win = new eTraining.Helpers.ErrorWindow();
            win.TextVarovani = "Aplikace je nedostupná!";
            win.Owner = Application.Current.MainWindow;
            win.ShowDialog();

            Zatmavit = false;
        }

    }
}
