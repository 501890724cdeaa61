/*
 * Administers the list of positions (Pozice), which the constructor loads on a worker thread; one
 * form, bound to the working object NovaPozice, serves both adding and editing. The private
 * editace flag is set by the add and edit commands. It makes saving either insert a new position
 * and append it, or update the selected one and copy its name back. Deletion asks for confirmation
 * in a modal WarningWindow while the static Zatmavit event lets the host dim itself.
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
    class AdministracePoziceViewModel : ViewModelBase, IPageViewModel
    {
        #region Eventy

        /// <summary>
        /// Static with an empty delegate, so it can be raised with no subscriber and the host
        /// subscribes once for all instances.
        /// </summary>
        static public event EventHandlerZatmavit Zatmavit = delegate { };

        #endregion 

        #region Properties

        public RelayCommand PridatPoziciCommand { get; private set; }
        public RelayCommand EditovatPoziciCommand { get; private set; }
        public RelayCommand UlozitPoziciCommand { get; private set; }
        public RelayCommand SmazatPoziciCommand { get; private set; }
        public RelayCommand ZavritPoziciCommand { get; private set; }

        public string Name
        {
            get { return "Administrace pozic"; }
        }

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

        private ObservableCollection<Pozice> _seznamPozic;
        /// <summary>
        /// Null until the constructor's background load assigns it.
        /// </summary>
        public ObservableCollection<Pozice> SeznamPozic
        {
            get { return _seznamPozic; }
            set
            {
                if (_seznamPozic != value)
                {
                    _seznamPozic = value;
                    OnPropertyChanged("SeznamPozic");
                }
            }
        }

        private Pozice _novaPozice;
        /// <summary>
        /// A blank Pozice when adding, a copy of the selection when editing, so the listed item
        /// changes only on a save.
        /// </summary>
        public Pozice NovaPozice
        {
            get { return _novaPozice; }
            set
            {
                if (_novaPozice != value)
                {
                    _novaPozice = value;
                    OnPropertyChanged("NovaPozice");
                }
            }
        }

        private Pozice _vybranaPozice;
        public Pozice VybranaPozice
        {
            get { return _vybranaPozice; }
            set
            {
                if (_vybranaPozice != value)
                {
                    _vybranaPozice = value;
                    OnPropertyChanged("VybranaPozice");
                }
            }
        }

        private bool _zobrazeniNovePozice = false;
        /// <summary>
        /// True while the form is shown; cleared by a completed save or by closing.
        /// </summary>
        public bool ZobrazeniNovePozice
        {
            get { return _zobrazeniNovePozice; }
            set
            {
                if (_zobrazeniNovePozice != value)
                {
                    _zobrazeniNovePozice = value;
                    OnPropertyChanged("ZobrazeniNovePozice");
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

        public AdministracePoziceViewModel()
        {
            PridatPoziciCommand = new RelayCommand(param => this.PridatPozici());
            EditovatPoziciCommand = new RelayCommand(param => this.EditovatPozici());
            UlozitPoziciCommand = new RelayCommand(param => this.UlozitPozici());
            SmazatPoziciCommand = new RelayCommand(param => this.SmazatPozici());
            ZavritPoziciCommand = new RelayCommand(param => this.ZavritPozici());

            Nazev = "Aktuální seznam pozic";

            // The page shows at once while IsBusy covers the load; the list reaches the view
            // through the SeznamPozic notification.
            Task.Run(() =>
            {
                IsBusy = true;
                SeznamPozic = Pozice.SelectPoziceProCB();
                IsBusy = false;
            });
        }

        /// <summary>
        /// Add or edit mode for UlozitPozici; a plain field, so unlike the mode flags of the reason
        /// and contact pages no binding can see it.
        /// </summary>
        private bool editace = false;
        private void PridatPozici()
        {
            editace = false;
            Nazev = "Nová pozice";
            NovaPozice = new Pozice();
            ZobrazeniNovePozice = true;
        }

        private void EditovatPozici()
        {
            if (VybranaPozice == null)
                return;
            editace = true;
            Nazev = "Editace pozice";
            // A copy, so closing the form leaves the selected position as it was.
            NovaPozice = new Pozice(VybranaPozice);
            ZobrazeniNovePozice = true;
        }

        private void UlozitPozici()
        {
            Task.Run(() =>
            {
                if (!editace)
                {
                    NovaPozice.id = Pozice.VlozitPozici(NovaPozice);
                    // An id of 0 from the insert stops the save: the form stays open and nothing
                    // is added.
                    if (NovaPozice.id == 0)
                        return;
                    // The list is bound to the view, so it changes on the UI thread, not on this
                    // worker.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        SeznamPozic.Add(NovaPozice);
                    }); 
                }
                else
                {
                    Pozice.UpravitPozici(NovaPozice);
                    // Only the name is copied back onto the listed position, so the list reflects
                    // the edit without a reload.
                    VybranaPozice.nazev = NovaPozice.nazev;

                }
                ZobrazeniNovePozice = false;
                Nazev = "Aktuální seznam pozic";
            });
        }

        private void SmazatPozici()
        {
            if (VybranaPozice == null)
                return;
            Zatmavit(true);
            WarningWindow d = new WarningWindow();
            d.Owner = Application.Current.MainWindow;
            d.TextVarovani = "Opravdu chcete smazat tuto pozici?" + Environment.NewLine + "Data budou ztracena!!!";
            // Blocks until closed; OK is true only after the OK button, so any other close keeps
            // the position.
            d.ShowDialog();
            if (d.OK)
            {
                Pozice.SmazatPozici(VybranaPozice);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    SeznamPozic.Remove(VybranaPozice);
                });
            }

            // Reached after either answer, so the dimming always ends.
            Zatmavit(false);
        }

        private void ZavritPozici()
        {
            ZobrazeniNovePozice = false;
            Nazev = "Aktuální seznam pozic";
        }
    }
}
