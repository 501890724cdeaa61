using System.Collections.ObjectModel;
using System.Threading.Tasks;
using KompetencniMatice.Models;

namespace Nabidka.ViewModels.NabidkaVM
{
    /// <summary>
    /// Start page of the module: the board of notices.
    /// </summary>
    class ManazerInzeratuViewModel : ViewModelBase, IPageViewModel
    {
        public string Name => "ManazerInzeratu";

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

        private ObservableCollection<Inzerat> _seznamInzeratu;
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

        /// <summary>
        /// Loads the notices on a worker task.
        /// </summary>
        public void NactiData()
        {
            Task.Run(() =>
            {
                IsBusy = true;
                SeznamInzeratu = Inzerat.SelectInzeraty();
                IsBusy = false;
            });
        }
    }
}
