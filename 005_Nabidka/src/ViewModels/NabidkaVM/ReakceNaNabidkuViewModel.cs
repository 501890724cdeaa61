/*
 * Backs the reaction to an offer. The constructor stores the chosen Inzerat and, on a worker
 * thread, loads all contacts and preselects the one whose uzivatel is "uziv01". Every change of
 * Reagujici reruns KontrolaReakce, which flags the case where the responding contact is in the
 * offer's own idUseku.
 */
using KompetencniMatice.Models;
using Nabidka.Commands;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Nabidka.ViewModels.NabidkaVM
{
    class ReakceNaNabidkuViewModel : ViewModelBase
    {
        bool _chybaReakce = false;
        KontaktniOsoba _reagujici;
        ObservableCollection<KontaktniOsoba> _seznamKontaktnichOsob;
        Inzerat vybranyInzerat;

        public KontaktniOsoba Reagujici
        {
            get { return _reagujici; }
            set
            {
                if (_reagujici != value)
                {
                    _reagujici = value;
                    KontrolaReakce();
                    OnPropertyChanged("Reagujici");
                }
            }
        }


        public ObservableCollection<KontaktniOsoba> SeznamKontaktnichOsob
        {
            get { return _seznamKontaktnichOsob; }
            set
            {
                if (_seznamKontaktnichOsob != value)
                {
                    _seznamKontaktnichOsob = value;
                    OnPropertyChanged("SeznamKontaktnichOsob");
                }
            }
        }

        public bool ChybaReakce
        {
            get { return _chybaReakce; }
            set
            {
                if (_chybaReakce != value)
                {
                    _chybaReakce = value;
                    OnPropertyChanged("ChybaReakce");
                }
            }
        }

        public ReakceNaNabidkuViewModel(Inzerat inzerat)
        {
            vybranyInzerat = inzerat;
            Task.Run(() =>
            {
                SeznamKontaktnichOsob = KontaktniOsoba.SelectKontakty();
                // FirstOrDefault leaves Reagujici null when no contact matches, and KontrolaReakce
                // treats that as no error.
                Reagujici = SeznamKontaktnichOsob.Where(d => d.uzivatel == "uziv01").FirstOrDefault();
                KontrolaReakce();
            });
        }

        /// <summary>
        /// The flag is cleared when Reagujici is null; otherwise vybranyInzerat.zadavajici must be
        /// set, since its idUseku is read.
        /// </summary>
        void KontrolaReakce()
        {
            if (Reagujici != null && Reagujici.idUseku == vybranyInzerat.zadavajici.idUseku)
                ChybaReakce = true; //kont. os. nelze stejnemu uzivateli
            else
                ChybaReakce = false; //ok
        }

    }
}
