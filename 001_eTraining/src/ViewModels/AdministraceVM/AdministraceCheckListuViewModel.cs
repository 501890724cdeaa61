/*
 * Loads the questions of one checklist on a worker thread, lets the page add and remove rows in
 * memory, and writes the whole list back in one save. _zalozka is fixed at construction and
 * stamped on every new row, so one class serves both checklists of the administration page. A row
 * with id 0 counts as unsaved: deleting it makes no database call, and the save inserts it after
 * the stored rows are updated.
 */
using eTraining.Commands;
using eTraining.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace eTraining.ViewModels.AdministraceVM
{
    /// <summary>
    /// Questions of one checklist of the department: zalozka 1 the first day, zalozka 2 the rules.
    /// </summary>
    class AdministraceCheckListuViewModel : ViewModelBase
    {
        #region fields
        /// <summary>
        /// The checklist number given by the owner; AdministraceViewModel creates one instance with
        /// 1 and one with 2.
        /// </summary>
        private readonly int _zalozka;
        private ObservableCollection<CheckList> _seznamOtazek;
        private bool _isBusy;
        #endregion

        #region commands
        public RelayCommand PridatOtazkuCommand { get; private set; }
        public RelayCommand<CheckList> SmazatOtazkuCommand { get; private set; }
        public RelayCommand UlozitOtazkyCommand { get; private set; }
        #endregion

        #region properties
        public ObservableCollection<CheckList> SeznamOtazek
        {
            get
            {
                return _seznamOtazek;
            }

            set
            {
                if(_seznamOtazek != value)
                {
                    _seznamOtazek = value;
                    OnPropertyChanged(nameof(SeznamOtazek));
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
        #endregion

        #region constructor
        public AdministraceCheckListuViewModel(int zalozka)
        {
            _zalozka = zalozka;

            // SeznamOtazek stays null until SelectCheckList returns on this task, and IsBusy
            // brackets the load.
            Task.Run(() =>
            {
                IsBusy = true;
                SeznamOtazek = CheckList.SelectCheckList(_zalozka);
                IsBusy = false;
            });

            PridatOtazkuCommand = new RelayCommand(param => PridatOtazku());
            // The clicked row already is a CheckList, so the typed command passes it through
            // unconverted.
            SmazatOtazkuCommand = new RelayCommand<CheckList>(param => SmazatOtazku(param));
            UlozitOtazkyCommand = new RelayCommand(param => UlozitOtazky());
        }
        #endregion

        #region methods
        private void PridatOtazku()
        {
            // id 0 marks the question as new, so the save inserts it.
            SeznamOtazek.Add(new CheckList { zalozka = _zalozka, aktivni = true, datumZadani = DateTime.Now });
        }

        /// <summary>
        /// A saved row leaves the list only when SmazatCheckListy reports success, so after a
        /// failed delete the row stays shown.
        /// </summary>
        private void SmazatOtazku(CheckList otazka)
        {
            // A question not saved yet only leaves the list.
            if (otazka.id == 0 || CheckList.SmazatCheckListy(new ObservableCollection<CheckList> { otazka }))
                SeznamOtazek.Remove(otazka);
        }

        /// <summary>
        /// Every save sends the whole list, whether or not a row changed.
        /// </summary>
        private void UlozitOtazky()
        {
            Task.Run(() =>
            {
                IsBusy = true;
                // Saved questions are updated first; the insert then gives the new ones their ids.
                // New rows left empty are not saved.
                foreach (CheckList otazka in SeznamOtazek.Where(d => d.id != 0).ToList())
                    CheckList.EditaceCheckListu(otazka);
                // The new collection holds the same CheckList objects as SeznamOtazek, not copies;
                // only rows with id 0 and non-empty text go in.
                CheckList.VlozitCheckList(new ObservableCollection<CheckList>(SeznamOtazek.Where(d => d.id == 0 && !string.IsNullOrEmpty(d.otazka))));
                IsBusy = false;
            });
        }
        #endregion
    }
}
