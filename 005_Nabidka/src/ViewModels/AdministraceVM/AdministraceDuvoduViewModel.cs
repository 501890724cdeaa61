/*
 * Administers the list of reasons (Duvod). The constructor loads them on a worker thread, and one
 * form serves both adding and editing through the working object NovyDuvod; the form is shown
 * while ZobrazeniNovehoDuvodu is true. Pridani is set by the add or edit command and decides
 * whether saving inserts a row or updates one. Saving runs on a worker thread and changes the
 * bound list only through the dispatcher. Deletion asks for confirmation in a modal WarningWindow
 * and raises the static Zatmavit event around it, so the host can dim itself while the dialog is
 * open.
 */
using KompetencniMatice.Commands;
using Nabidka.DialogWindows;
using KompetencniMatice.Models;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;

namespace Nabidka.ViewModels.AdministraceVM
{
    class AdministraceDuvoduViewModel : ViewModelBase, IPageViewModel
    {
        #region Eventy

        /// <summary>
        /// Static, so the host subscribes once for all instances; the empty delegate lets it be
        /// raised with no null check even before anyone subscribes.
        /// </summary>
        static public event EventHandlerZatmavit Zatmavit = delegate { };

        #endregion

        #region Properties

        public RelayCommand PridatDuvodCommand { get; private set; }
        public RelayCommand EditovatDuvodCommand { get; private set; }
        public RelayCommand UlozitDuvodCommand { get; private set; }
        public RelayCommand SmazatDuvodCommand { get; private set; }
        public RelayCommand ZavritDuvodCommand { get; private set; }

        public string Name
        {
            get { return "Administrace důvodů"; }
        }

        private bool _isBusy;
        /// <summary>
        /// True only while the constructor's background load of the list runs.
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

        private ObservableCollection<Duvod> _seznamDuvodu;
        /// <summary>
        /// Null until the constructor's background load assigns it; assigning a new collection
        /// notifies the view, while adding or removing notifies through the collection itself.
        /// </summary>
        public ObservableCollection<Duvod> SeznamDuvodu
        {
            get { return _seznamDuvodu; }
            set
            {
                if (_seznamDuvodu != value)
                {
                    _seznamDuvodu = value;
                    OnPropertyChanged("SeznamDuvodu");
                }
            }
        }

        private Duvod _novyDuvod;
        /// <summary>
        /// The form's working object: a blank Duvod for adding, a copy of the selection for
        /// editing, so the listed item changes only after a save.
        /// </summary>
        public Duvod NovyDuvod
        {
            get { return _novyDuvod; }
            set
            {
                if (_novyDuvod != value)
                {
                    _novyDuvod = value;
                    OnPropertyChanged("NovyDuvod");
                }
            }
        }

        private Duvod _vybranyDuvod;
        /// <summary>
        /// Selection in the list; editing and deleting do nothing while it is null.
        /// </summary>
        public Duvod VybranyDuvod
        {
            get { return _vybranyDuvod; }
            set
            {
                if (_vybranyDuvod != value)
                {
                    _vybranyDuvod = value;
                    OnPropertyChanged("VybranyDuvod");
                }
            }
        }

        private bool _zobrazeniNovehoDuvodu = false;
        public bool ZobrazeniNovehoDuvodu
        {
            get { return _zobrazeniNovehoDuvodu; }
            set
            {
                if (_zobrazeniNovehoDuvodu != value)
                {
                    _zobrazeniNovehoDuvodu = value;
                    OnPropertyChanged("ZobrazeniNovehoDuvodu");
                }
            }
        }

        /// <summary>
        /// True for a new reason (inserted on saving), false for an edited one (updated). Only a
        /// new reason chooses nabidka, since UpravitDuvod writes the text alone.
        /// </summary>
        private bool _pridani = false;
        public bool Pridani
        {
            get { return _pridani; }
            set
            {
                if (_pridani != value)
                {
                    _pridani = value;
                    OnPropertyChanged("Pridani");
                }
            }
        }

        private string _nazev;
        /// <summary>
        /// Heading of the page: the list title, or the form title while the form is open.
        /// </summary>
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

        public AdministraceDuvoduViewModel()
        {
            PridatDuvodCommand = new RelayCommand(param => this.PridatDuvod());
            EditovatDuvodCommand = new RelayCommand(param => this.EditovatDuvod());
            UlozitDuvodCommand = new RelayCommand(param => this.UlozitDuvod());
            SmazatDuvodCommand = new RelayCommand(param => this.SmazatDuvod());
            ZavritDuvodCommand = new RelayCommand(param => this.ZavritDuvod());

            Nazev = "Aktuální seznam důvodů nabídek a poptávek";

            // The page appears at once; IsBusy covers the load, and the returned collection
            // reaches the view through the SeznamDuvodu change notification.
            Task.Run(() =>
            {
                IsBusy = true;
                SeznamDuvodu = Duvod.SelectDuvody();
                IsBusy = false;
            });
        }

        private void PridatDuvod()
        {
            Pridani = true;
            Nazev = "Nový důvod";
            NovyDuvod = new Duvod();
            ZobrazeniNovehoDuvodu = true;
        }

        private void EditovatDuvod()
        {
            if (VybranyDuvod == null)
                return;
            Pridani = false;
            Nazev = "Editace důvodu";
            // A copy, so closing the form with ZavritDuvod leaves the selected reason untouched.
            NovyDuvod = new Duvod(VybranyDuvod);
            ZobrazeniNovehoDuvodu = true;
        }

        private void UlozitDuvod()
        {
            Task.Run(() =>
            {
                if (Pridani)
                {
                    NovyDuvod.id = Duvod.VlozitDuvod(NovyDuvod);
                    // An id of 0 from the insert ends the save early: the form stays open, the
                    // title is unchanged and nothing is added to the list.
                    if (NovyDuvod.id == 0)
                        return;
                    // The list is bound to the view, so it is changed on the UI thread rather than
                    // on the worker running this save.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        SeznamDuvodu.Add(NovyDuvod);
                    });
                }
                else
                {
                    Duvod.UpravitDuvod(NovyDuvod);
                    // Only the text is copied back onto the listed object, matching what
                    // UpravitDuvod writes, so the list shows the saved value without a reload.
                    VybranyDuvod.duvod = NovyDuvod.duvod;
                }
                ZobrazeniNovehoDuvodu = false;
                Nazev = "Aktuální seznam důvodů nabídek a poptávek";
            });
        }

        private void SmazatDuvod()
        {
            if (VybranyDuvod == null)
                return;
            Zatmavit(true);
            WarningWindow d = new WarningWindow();
            d.Owner = Application.Current.MainWindow;
            d.TextVarovani = "Opravdu chcete smazat tento důvod?" + Environment.NewLine + "Data budou ztracena!!!";
            // ShowDialog blocks until the dialog closes; OK is true only when the user pressed its
            // OK button, so closing it any other way keeps the reason.
            d.ShowDialog();
            if (d.OK)
            {
                Duvod.SmazatDuvod(VybranyDuvod);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    SeznamDuvodu.Remove(VybranyDuvod);
                });
            }

            // Reached after either answer, so the host's dimming always ends.
            Zatmavit(false);
        }

        private void ZavritDuvod()
        {
            // Discards the working object's changes; nothing is saved.
            ZobrazeniNovehoDuvodu = false;
            Nazev = "Aktuální seznam důvodů nabídek a poptávek";
        }
    }
}
