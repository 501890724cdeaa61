/*
 * A view model for the page that lists shift models. The constructor loads the list on a
 * background task. Add and edit fill NovaSmena and show the form through ZobrazeniNoveSmeny. Save
 * inserts or updates through SmenovyModel's static methods, depending on the editace flag. Delete
 * asks for confirmation in a modal WarningWindow and raises the static Zatmavit event around it.
 * Changes to the bound SeznamSmen collection made from a background task go through the
 * application dispatcher.
 */
using KompetencniMatice.Commands;
using Nabidka.DialogWindows;
using KompetencniMatice.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;

namespace Nabidka.ViewModels.AdministraceVM
{
    class AdministraceSmenViewModel : ViewModelBase, IPageViewModel
    {
        #region Eventy

        /// <summary>
        /// Static, so one subscription covers every instance. The empty delegate lets it be raised
        /// without a null check.
        /// </summary>
        static public event EventHandlerZatmavit Zatmavit = delegate { };

        #endregion 

        #region Prpoerties

        public RelayCommand PridatSmenuCommand { get; private set; }
        public RelayCommand EditovatSmenuCommand { get; private set; }
        public RelayCommand UlozitSmenuCommand { get; private set; }
        public RelayCommand SmazatSmenuCommand { get; private set; }
        public RelayCommand ZavritSmenuCommand { get; private set; }

        public string Name
        {
            get { return "Administrace směn"; }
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

        private ObservableCollection<SmenovyModel> _seznamSmen;
        public ObservableCollection<SmenovyModel> SeznamSmen
        {
            get { return _seznamSmen; }
            set
            {
                if (_seznamSmen != value)
                {
                    _seznamSmen = value;
                    OnPropertyChanged("SeznamSmen");
                }
            }
        }

        private SmenovyModel _novaSmena;
        public SmenovyModel NovaSmena
        {
            get { return _novaSmena; }
            set
            {
                if (_novaSmena != value)
                {
                    _novaSmena = value;
                    OnPropertyChanged("NovaSmena");
                }
            }
        }

        /// <summary>
        /// The row selected in the list. Edit and delete do nothing while it is null.
        /// </summary>
        private SmenovyModel _vybranaSmena;
        public SmenovyModel VybranaSmena
        {
            get { return _vybranaSmena; }
            set
            {
                if (_vybranaSmena != value)
                {
                    _vybranaSmena = value;
                    OnPropertyChanged("VybranaSmena");
                }
            }
        }

        /// <summary>
        /// True while the add/edit form is shown. PridatSmenu and EditovatSmenu set it, and a save
        /// or close clears it.
        /// </summary>
        private bool _zobrazeniNoveSmeny = false;
        public bool ZobrazeniNoveSmeny
        {
            get { return _zobrazeniNoveSmeny; }
            set
            {
                if (_zobrazeniNoveSmeny != value)
                {
                    _zobrazeniNoveSmeny = value;
                    OnPropertyChanged("ZobrazeniNoveSmeny");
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

        public AdministraceSmenViewModel()
        {
            PridatSmenuCommand = new RelayCommand(param => this.PridatSmenu());
            EditovatSmenuCommand = new RelayCommand(param => this.EditovatSmenu());
            UlozitSmenuCommand = new RelayCommand(param => this.UlozitSmenu());
            SmazatSmenuCommand = new RelayCommand(param => this.SmazatSmenu());
            ZavritSmenuCommand = new RelayCommand(param => this.ZavritSmenu());

            Nazev = "Aktuální seznam směnových modelů";

            // Runs on a thread-pool thread, so IsBusy and SeznamSmen raise PropertyChanged off the
            // UI thread.
            Task.Run(() =>
            {
                IsBusy = true;
                SeznamSmen = SmenovyModel.SelectSmenoveModelyProCB();
                IsBusy = false;
            });
        }

        /// <summary>
        /// False means UlozitSmenu inserts and true means it updates. Only PridatSmenu and
        /// EditovatSmenu set it, so one of them must run before a save.
        /// </summary>
        private bool editace = false;
        private void PridatSmenu()
        {
            editace = false;
            Nazev = "Nový směnový model";
            NovaSmena = new SmenovyModel();
            ZobrazeniNoveSmeny = true;
        }

        private void EditovatSmenu()
        {
            if (VybranaSmena == null)
                return;
            editace = true;
            Nazev = "Editace směnového modelu";
            // The form edits a separate instance built from the selected row. The row keeps its
            // old name until the save writes nazev back.
            NovaSmena = new SmenovyModel(VybranaSmena);
            ZobrazeniNoveSmeny = true;
        }

        private void UlozitSmenu()
        {
            // Because this body runs on a background thread, the collection change below is
            // marshalled to the UI thread.
            Task.Run(() =>
            {
                if (!editace)
                {
                    NovaSmena.id = SmenovyModel.VlozitSmenu(NovaSmena);
                    // An id of 0 means the insert failed. The task returns early, so the form
                    // stays open and the heading is not reset.
                    if (NovaSmena.id == 0)
                        return;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        SeznamSmen.Add(NovaSmena);
                    }); 
                }
                else
                {
                    SmenovyModel.UpravitSmenu(NovaSmena);
                    // Only the name is copied back to the selected row. Its other fields are not
                    // updated here.
                    VybranaSmena.nazev = NovaSmena.nazev;

                }
                ZobrazeniNoveSmeny = false;
                Nazev = "Aktuální seznam směnových modelů";
            });
        }

        private void SmazatSmenu()
        {
            if (VybranaSmena == null)
                return;
            // The event is raised with true before the modal dialog and false after it, whichever
            // answer the user gives.
            Zatmavit(true);
            WarningWindow d = new WarningWindow();
            d.Owner = Application.Current.MainWindow;
            d.TextVarovani = "Opravdu chcete smazat tento směnový model?" + Environment.NewLine + "Data budou ztracena!!!";
            // ShowDialog blocks until the window closes, so d.OK holds the user's answer.
            d.ShowDialog();
            if (d.OK)
            {
                // The stored record is deleted first, then the row is removed from the bound list
                // on the UI thread.
                SmenovyModel.SmazatSmenu(VybranaSmena);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    SeznamSmen.Remove(VybranaSmena);
                });
            }

            Zatmavit(false);
        }

        private void ZavritSmenu()
        {
            // Hides the form without saving. NovaSmena keeps the unsaved values until the next add
            // or edit replaces it.
            ZobrazeniNoveSmeny = false;
            Nazev = "Aktuální seznam směnových modelů";
        }
    }
}
