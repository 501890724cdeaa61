/*
 * Backs the reaction to a demand, where the user picks a responding contact and one of that
 * contact's employees. The constructor loads all contacts on a worker thread, preselects the one
 * with uzivatel "uziv01" and loads the employees of its idUseku. Changing Reagujici reruns the
 * check and reloads the employee list on another worker thread; changing the employee reruns the
 * check. KontrolaReakce reports an error when the employee is outside the contact's idUseku, or
 * when the contact shares the demand requester's idUseku.
 */
using KompetencniMatice.Models;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Nabidka.ViewModels.PoptavkaVM
{
    class ReakceNaPoptavkuViewModel : ViewModelBase
    {
        //naplneni relacnich komboboxu
        bool _chybaReakce = false;
        string _popisChyby = "";
        KontaktniOsoba _reagujici;
        ObservableCollection<KontaktniOsoba> _seznamKontaktnichOsob;
        ObservableCollection<Zamestnanec> _seznamZamestnancu;
        Zamestnanec _zamestnanecNaPoptavku;
        Inzerat vybranyInzerat;

        public KontaktniOsoba Reagujici
        {
            get { return _reagujici; }
            set
            {
                if (_reagujici != value)
                {
                    _reagujici = value;
                    // The check runs before the employee list reloads, so at that moment it uses
                    // the employee chosen under the previous contact.
                    KontrolaReakce();
                    ZmenaKontaktniOsoby();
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
        public ObservableCollection<Zamestnanec> SeznamZamestnancu
        {
            get { return _seznamZamestnancu; }
            set
            {
                if (_seznamZamestnancu != value)
                {
                    _seznamZamestnancu = value;
                    OnPropertyChanged("SeznamZamestnancu");
                }
            }
        }
        /// <summary>
        /// Each new employee reruns KontrolaReakce, so ChybaReakce and PopisChyby match the current
        /// pair.
        /// </summary>
        public Zamestnanec ZamestnanecNaPoptavku
        {
            get { return _zamestnanecNaPoptavku; }
            set
            {
                if (_zamestnanecNaPoptavku != value)
                {
                    _zamestnanecNaPoptavku = value;
                    KontrolaReakce();
                    OnPropertyChanged("ZamestnanecNaPoptavku");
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
        public string PopisChyby
        {
            get { return _popisChyby; }
            set
            {
                if (_popisChyby != value)
                {
                    _popisChyby = value;
                    OnPropertyChanged("PopisChyby");
                }
            }
        }

        public ReakceNaPoptavkuViewModel(Inzerat inzerat)
        {
            vybranyInzerat = inzerat;
            Task.Run(() =>
            {
                SeznamKontaktnichOsob = KontaktniOsoba.SelectKontakty();
                // When no contact matches, Reagujici stays null, no employee list is loaded and
                // the check reports no error.
                Reagujici = SeznamKontaktnichOsob.Where(d => d.uzivatel == "uziv01").FirstOrDefault();
                if (Reagujici != null)
                    SeznamZamestnancu = Zamestnanec.SelectZamUseku(Reagujici.idUseku);
                KontrolaReakce();
            });
        }

        /// <summary>
        /// Captures Reagujici before starting the load; a null contact skips both the load and the
        /// check.
        /// </summary>
        public void ZmenaKontaktniOsoby()
        {
            KontaktniOsoba kontakt = Reagujici;
            if (kontakt == null)
                return;
            Task.Run(() =>
            {
                // If the user picks another contact during this load, the result belongs to the
                // old contact and is dropped.
                ObservableCollection<Zamestnanec> seznam = Zamestnanec.SelectZamUseku(kontakt.idUseku);
                // A later choice of contact loads its own list, which makes this one stale.
                if (kontakt == Reagujici)
                    SeznamZamestnancu = seznam;
                KontrolaReakce();
            });
        }

        /// <summary>
        /// No error until both a contact and an employee are chosen. A department mismatch is
        /// reported ahead of the same-department-as-requester rule. Example: contact idUseku 4,
        /// employee 4 and requester 4 give the same-section error; employee 5 gives the mismatch
        /// error. PopisChyby is not cleared when the flag drops, so it keeps the last message.
        /// </summary>
        void KontrolaReakce()
        {

            if(Reagujici != null && ZamestnanecNaPoptavku != null)
            {
                if(Reagujici.idUseku != ZamestnanecNaPoptavku.idUseku)
                {
                    ChybaReakce = true; //vybraný zaměstnanec nespadá pod kont. osobu
                    PopisChyby = "Vybraný zaměstnanec nespadá pod kontaktní osobu!";
                }
                else
                {
                    if (Reagujici.idUseku == vybranyInzerat.zadavajici.idUseku)
                    {
                        ChybaReakce = true; //kont. os. nelze stejnemu uzivateli
                        PopisChyby = "Nelze zapůjčit zaměstnance na stejný úsek, na kterém pracuje!";
                    }
                        
                    else
                        ChybaReakce = false; //ok
                }
            }
            else
                ChybaReakce = false;
        }


    }
}
