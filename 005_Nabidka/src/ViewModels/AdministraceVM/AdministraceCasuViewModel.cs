/*
 * View model for a page that administers a list of times (Cas records). It loads that list on a
 * background task and then drives an add/edit form through commands. PridatCas and EditovatCas
 * fill NovyCas, set the editace flag and show the form. UlozitCas inserts or updates through Cas's
 * static methods on a background task and then hides the form, while ZavritCas hides it without
 * saving. SmazatCas asks for confirmation in a modal dialog, raising the static Zatmavit event
 * around it, before deleting the selected time.
 */
using KompetencniMatice.Commands;
using KompetencniMatice.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;

namespace Nabidka.ViewModels.AdministraceVM
{
    class AdministraceCasuViewModel : ViewModelBase, IPageViewModel
    {
        /// <summary>
        /// Tells UlozitCas whether to insert NovyCas (false) or apply it to VybranyCas (true). Only
        /// PridatCas and EditovatCas set it, so a save should follow one of them.
        /// </summary>
        bool editace = false;

        #region Properties

        #region Nove zobrazeni
        /// <summary>
        /// Backs ZobrazeniNovehoCasu, which is true while the add/edit form is shown.
        /// </summary>
        private bool _zobrazeniNovehoCasu = false;
        #endregion

        #region Nove zobrazeni
        public bool ZobrazeniNovehoCasu
        {
            get
            {
                return _zobrazeniNovehoCasu;
            }
            set
            {
                if(_zobrazeniNovehoCasu!= value)
                {
                    _zobrazeniNovehoCasu = value;
                    OnPropertyChanged("ZobrazeniNovehoCasu");
                }
            }
        }
        #endregion

        #region PridatCasCommand
        public RelayCommand PridatCasCommand { get; private set; }
        #endregion

        #region EditovatCasCommand
        public RelayCommand EditovatCasCommand { get; private set; }
        #endregion

        #region UlozitCasCommand
        public RelayCommand UlozitCasCommand { get; private set; }
        #endregion

        #region SmazatCasCommand
        public RelayCommand SmazatCasCommand { get; private set; }
        #endregion

        #region ZavritCasCommand
        public RelayCommand ZavritCasCommand { get; private set; }
        #endregion

        #region Name
        public string Name
        {
            get
            {
                return "Administrace času";
            }
        }
        #endregion

        #region IsBusy
        private bool _isBusy;

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged("IsBusy");
                }
            }
        }
        #endregion

        #region SeznamCasu
        /// <summary>
        /// Replaced once by the loading task started in the constructor. After that, items are
        /// added and removed in place through the dispatcher.
        /// </summary>
        private ObservableCollection<Cas> _seznamCasu;

        public ObservableCollection<Cas> SeznamCasu
        {
            get
            {
                return _seznamCasu;
            }
            set
            {
                if(_seznamCasu != value)
                {
                    _seznamCasu = value;
                    OnPropertyChanged("SeznamCasu");
                }
            }
        }
        #endregion

        #region NovyCas
        /// <summary>
        /// Working object bound to the form. For an edit it is built from VybranyCas, so VybranyCas
        /// changes only when UlozitCas writes back to it.
        /// </summary>
        private Cas _novyCas;

        public Cas NovyCas
        {
            get
            {
                return _novyCas;
            }
            set
            {
                if (_novyCas != value)
                {
                    _novyCas = value;
                    OnPropertyChanged("NovyCas");
                }
            }
        }
        #endregion

        #region VybranyCas
        /// <summary>
        /// Selected list item. EditovatCas and SmazatCas return without doing anything while it is
        /// null.
        /// </summary>
        private Cas _vybranyCas;

        public Cas VybranyCas
        {
            get
            {
                return _vybranyCas;
            }
            set
            {
                if (_vybranyCas != value)
                {
                    _vybranyCas = value;
                    OnPropertyChanged("VybranyCas");
                }
            }
        }
        #endregion

        #region Nazev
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

        #endregion

        /// <summary>
        /// Static, so it is shared by every instance. The empty delegate lets it be raised with no
        /// subscribers. It is raised with true before the delete dialog and with false after it.
        /// </summary>
        public static event EventHandlerZatmavit Zatmavit = delegate { };


        public AdministraceCasuViewModel()
        {
            PridatCasCommand = new RelayCommand(param => PridatCas());
            EditovatCasCommand = new RelayCommand(param => EditovatCas());
            UlozitCasCommand = new RelayCommand(param => UlozitCas());
            SmazatCasCommand = new RelayCommand(param => SmazatCas());
            ZavritCasCommand = new RelayCommand(param => ZavritCas());
            Nazev = "Aktuální seznam časů od/do";

            // Runs on a thread-pool task, so the constructor returns before SeznamCasu is set.
            // Until then SeznamCasu is null and IsBusy reports the load.
            Task.Run(() =>
            {
                IsBusy = true;

                SeznamCasu = Cas.SelectCasy();

                IsBusy = false;
            });
        }

        void PridatCas()
        {
            editace = false;
            Nazev = "Nový čas";

            NovyCas = new Cas();

            ZobrazeniNovehoCasu = true;
        }

        void EditovatCas()
        {
            // Editing needs a selected item to build NovyCas from.
            if (VybranyCas == null)
                return;
            editace = true;
            Nazev = "Editace času";

            NovyCas = new Cas(VybranyCas);

            ZobrazeniNovehoCasu = true;
        }

        void UlozitCas()
        {
            Task.Run(() =>
            {
                if (!editace)
                {
                    // The id returned by the insert is stored on NovyCas, and 0 is treated as a
                    // failed insert.
                    NovyCas.id = Cas.VlozitCas(NovyCas);
                    if (NovyCas.id == 0)
                        return;

                    //Add cas do kolekce
                    Application.Current.Dispatcher.Invoke(() => { SeznamCasu.Add(NovyCas); });
                }
                else
                {
                    //Uprava casu
                    Cas.UpravitCas(NovyCas);
                    // Only the cas field is written back to the item shown in the list.
                    VybranyCas.cas = NovyCas.cas;
                }

                // The form closes and the title resets only after the database call finishes; a failed
                // insert (id 0) leaves the form open.
                ZobrazeniNovehoCasu = false;
                Nazev = "Aktuální seznam časů od/do";
            });

        }

        void SmazatCas()
        {
            if (VybranyCas == null)
                return;
            // Dims before the modal dialog and undims at the end, whether or not the deletion was
            // confirmed.
            Zatmavit(true);

            // set up dialog
            Nabidka.DialogWindows.WarningWindow d = new Nabidka.DialogWindows.WarningWindow();
            // Owned by the main window. ShowDialog below blocks until the user closes the dialog.
            d.Owner = Application.Current.MainWindow;
            d.TextVarovani = "Opravdu chcete smazat tento čas?" + Environment.NewLine + "Data budou ztracena!!!";

            // Display dialog
            d.ShowDialog();

            // The deletion happens only when the dialog's OK flag is set.
            if(d.OK)
            {
                Cas.SmazatCas(VybranyCas);

                // Removed through the dispatcher, the same way an insert adds to the collection.
                Application.Current.Dispatcher.Invoke(() => { SeznamCasu.Remove(VybranyCas); });
            }

            Zatmavit(false);
        }

        void ZavritCas()
        {
            // Hides the form and restores the list heading. NovyCas is left as it is and gets
            // replaced by the next add or edit.
            ZobrazeniNovehoCasu = false;
            Nazev = "Aktuální seznam časů od/do";
        }
    }
}
