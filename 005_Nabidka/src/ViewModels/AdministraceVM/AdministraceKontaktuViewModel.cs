/*
 * Administers contact persons together with the departments (Usek) they belong to. The constructor
 * loads departments and then contacts on a worker thread. One form bound to the working object
 * NovyKontakt serves both adding and editing, with Editace telling the two apart. Saving hands
 * NovyKontakt to UlozitKontaktniOsobu and fills its department name from the loaded departments.
 * Then, on the UI thread, it either appends the contact with the returned id or puts it in the
 * edited item's place. Deleting asks for confirmation in a modal WarningWindow while the static
 * Zatmavit event dims the host.
 */
using KompetencniMatice.Commands;
using Nabidka.DialogWindows;
using KompetencniMatice.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Nabidka.ViewModels.AdministraceVM
{
    class AdministraceKontaktuViewModel : ViewModelBase, IPageViewModel
    {
        #region Eventy

        /// <summary>
        /// Raised around the delete dialog; static, with an empty delegate so raising it needs no
        /// null check.
        /// </summary>
        static public event EventHandlerZatmavit Zatmavit = delegate { };

        #endregion

        #region Properties

        public RelayCommand PridatKontaktCommand { get; private set; }
        public RelayCommand EditovatKontaktCommand { get; private set; }
        public RelayCommand UlozitKontaktCommand { get; private set; }
        public RelayCommand SmazatKontaktCommand { get; private set; }
        public RelayCommand ZavritKontaktCommand { get; private set; }

        public string Name
        {
            get { return "Administrace kontaktních osob"; }
        }

        private bool _isBusy;
        /// <summary>
        /// True only while the constructor's background load runs.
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

        private ObservableCollection<KontaktniOsoba> _seznamKontaktu;
        /// <summary>
        /// Null until the background load assigns it; the view learns of the new collection through
        /// the change notification.
        /// </summary>
        public ObservableCollection<KontaktniOsoba> SeznamKontaktu
        {
            get { return _seznamKontaktu; }
            set
            {
                if (_seznamKontaktu != value)
                {
                    _seznamKontaktu = value;
                    OnPropertyChanged("SeznamKontaktu");
                }
            }
        }

        /// <summary>
        /// The departments offered for the contact's idUseku.
        /// </summary>
        private ObservableCollection<Usek> _seznamUseku;
        public ObservableCollection<Usek> SeznamUseku
        {
            get { return _seznamUseku; }
            set
            {
                if (_seznamUseku != value)
                {
                    _seznamUseku = value;
                    OnPropertyChanged("SeznamUseku");
                }
            }
        }

        private KontaktniOsoba _novyKontakt;
        /// <summary>
        /// The form's working object: a contact with empty texts for adding, a copy of the
        /// selection for editing, so the listed item changes only after a save.
        /// </summary>
        public KontaktniOsoba NovyKontakt
        {
            get { return _novyKontakt; }
            set
            {
                if (_novyKontakt != value)
                {
                    _novyKontakt = value;
                    OnPropertyChanged("NovyKontakt");
                }
            }
        }

        private KontaktniOsoba _vybranyKontakt;
        /// <summary>
        /// Selection in the list; editing and deleting do nothing while it is null, and an edit's
        /// save puts the saved copy at its index.
        /// </summary>
        public KontaktniOsoba VybranyKontakt
        {
            get { return _vybranyKontakt; }
            set
            {
                if (_vybranyKontakt != value)
                {
                    _vybranyKontakt = value;
                    OnPropertyChanged("VybranyKontakt");
                }
            }
        }

        private bool _zobrazeniNovehoKontaktu = false;
        public bool ZobrazeniNovehoKontaktu
        {
            get { return _zobrazeniNovehoKontaktu; }
            set
            {
                if (_zobrazeniNovehoKontaktu != value)
                {
                    _zobrazeniNovehoKontaktu = value;
                    OnPropertyChanged("ZobrazeniNovehoKontaktu");
                }
            }
        }

        /// <summary>
        /// An existing contact is being edited; its uzivatel is the key UlozitKontaktniOsobu saves by,
        /// so the view shows it read-only.
        /// </summary>
        private bool _editace = false;
        public bool Editace
        {
            get { return _editace; }
            set
            {
                if (_editace != value)
                {
                    _editace = value;
                    OnPropertyChanged("Editace");
                }
            }
        }

        private string _nazev;
        public string Nazev
        {
            get { return _nazev; }
            set
            {
                if (_nazev != value)
                {
                    _nazev = value;
                    OnPropertyChanged("Nazev");
                }
            }
        }

        #endregion

        public AdministraceKontaktuViewModel()
        {
            PridatKontaktCommand = new RelayCommand(param => this.PridatKontakt());
            EditovatKontaktCommand = new RelayCommand(param => this.EditovatKontakt());
            UlozitKontaktCommand = new RelayCommand(param => this.UlozitKontakt());
            SmazatKontaktCommand = new RelayCommand(param => this.SmazatKontakt());
            ZavritKontaktCommand = new RelayCommand(param => this.ZavritKontakt());

            Nazev = "Aktuální seznam kontaktních osob";

            // Departments are assigned before contacts, so once contacts appear, the department
            // list that saving looks names up in is already there; IsBusy covers both loads.
            Task.Run(() =>
            {
                IsBusy = true;
                SeznamUseku = Usek.SelectUseky();
                SeznamKontaktu = KontaktniOsoba.SelectKontakty();
                IsBusy = false;
            });
        }

        private void PridatKontakt()
        {
            // Editace false makes saving append the contact with the id UlozitKontaktniOsobu
            // returns.
            Editace = false;
            Nazev = "Nová kontaktní osoba";
            // UlozitKontaktniOsobu needs every text non-null (a null leaves its parameter without
            // a value), so the fields the user leaves empty are empty strings.
            NovyKontakt = new KontaktniOsoba { jmeno = "", oddeleni = "", stredisko = "", usek = "", klapka = "", mobil = "", email = "",
                pozice = "", smenovyModel = "", zavod = "", hala = "", vchod = "", mistoVyzvednuti = "", uzivatel = "" };
            ZobrazeniNovehoKontaktu = true;
        }

        private void EditovatKontakt()
        {
            if (VybranyKontakt == null)
                return;
            Editace = true;
            Nazev = "Editace kontaktní osoby";
            // A copy, so closing the form leaves the listed contact as it was; uzivatel carries
            // over and picks the row the save updates.
            NovyKontakt = new KontaktniOsoba(VybranyKontakt);
            ZobrazeniNovehoKontaktu = true;
        }

        private void UlozitKontakt()
        {
            Task.Run(() =>
            {
                // UlozitKontaktniOsobu updates the row with this uzivatel, or inserts one when there
                // is none; the id it returns is that of an inserted row.
                int id = KontaktniOsoba.UlozitKontaktniOsobu(NovyKontakt);
                // The department name is looked up by idUseku among the loaded departments:
                // idUseku 3 takes the name of the Usek with id 3, and with no match the ?. leaves
                // nazevUseku null.
                NovyKontakt.nazevUseku = SeznamUseku.FirstOrDefault(u => u.id == NovyKontakt.idUseku)?.nazev;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (!Editace)
                    {
                        // Only a new contact takes the returned id; an edited copy keeps the id it
                        // was copied with.
                        NovyKontakt.id = id;
                        SeznamKontaktu.Add(NovyKontakt);
                    }
                    else
                    {
                        // Every field may have changed, so the saved copy takes the listed item's place.
                        SeznamKontaktu[SeznamKontaktu.IndexOf(VybranyKontakt)] = NovyKontakt;
                    }
                });
                // No result of the save is checked here, so the form closes after every save that
                // returns.
                ZobrazeniNovehoKontaktu = false;
                Nazev = "Aktuální seznam kontaktních osob";
            });
        }

        private void SmazatKontakt()
        {
            if (VybranyKontakt == null)
                return;
            Zatmavit(true);
            WarningWindow d = new WarningWindow();
            d.Owner = Application.Current.MainWindow;
            d.TextVarovani = "Opravdu chcete smazat tuto kontaktní osobu?" + Environment.NewLine + "Data budou ztracena!!!";
            // Blocks until the dialog closes; OK is true only after its OK button, so closing it
            // otherwise keeps the contact.
            d.ShowDialog();
            if (d.OK)
            {
                KontaktniOsoba.SmazatKontaktniOsobu(VybranyKontakt);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    SeznamKontaktu.Remove(VybranyKontakt);
                });
            }

            // Reached after either answer, so the dimming always ends.
            Zatmavit(false);
        }

        private void ZavritKontakt()
        {
            // Closes the form without saving; NovyKontakt's changes are dropped when the next add
            // or edit replaces it.
            ZobrazeniNovehoKontaktu = false;
            Nazev = "Aktuální seznam kontaktních osob";
        }
    }
}
