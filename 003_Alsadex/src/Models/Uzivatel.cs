/*
 * Bindable record of the signed-in user: the directory attributes filled by the AD lookup, a role,
 * the departments the user may choose from and a contact person. Every stored property skips the
 * notification when the value is unchanged. Two display values, zobrazeneJmeno and inicial, are
 * built from prijmeni and jmeno on every read.
 */
using eTraining.Models;
using Alsadex.ViewModels;
using System.Collections.ObjectModel;

namespace Alsadex.Models
{
    class Uzivatel : ViewModelBase
    {
        private string _ntUser;
        private int _role;
        private string _jmeno;
        private string _prijmeni;
        private string _oddeleni;
        private string _email;
        private ObservableCollection<Usek> _seznamUseku;
        private KompetencniMatice.Models.KontaktniOsoba _kontaktniOsoba;

        public string ntUser
        {
            get
            {
                return _ntUser;
            }
            set
            {
                if (_ntUser == value)
                    return;
                _ntUser = value;
                OnPropertyChanged("ntUser");
            }
        }

        public int role
        {
            get
            {
                return _role;
            }
            set
            {
                if (_role == value)
                    return;
                _role = value;
                OnPropertyChanged("role");
            }
        }

        public string jmeno
        {
            get
            {
                return _jmeno;
            }
            set
            {
                if (_jmeno == value)
                    return;
                _jmeno = value;
                OnPropertyChanged("jmeno");
                // zobrazeneJmeno has no field of its own, so a change to either name part has to
                // announce it here for a bound full name to refresh.
                OnPropertyChanged("zobrazeneJmeno");
            }
        }

        public string prijmeni
        {
            get
            {
                return _prijmeni;
            }
            set
            {
                if (_prijmeni == value)
                    return;
                _prijmeni = value;
                OnPropertyChanged("prijmeni");
                OnPropertyChanged("zobrazeneJmeno");
            }
        }

        public string oddeleni
        {
            get
            {
                return _oddeleni;
            }
            set
            {
                if (_oddeleni == value)
                    return;
                _oddeleni = value;
                OnPropertyChanged("oddeleni");
            }
        }

        public string email
        {
            get
            {
                return _email;
            }
            set
            {
                if (_email == value)
                    return;
                _email = value;
                OnPropertyChanged("email");
            }
        }

        /// <summary>
        /// Only replacing the whole list notifies here; adding to the existing collection relies on
        /// the collection's own change events.
        /// </summary>
        public ObservableCollection<Usek> seznamUseku
        {
            get
            {
                return _seznamUseku;
            }
            set
            {
                if (_seznamUseku == value)
                    return;
                _seznamUseku = value;
                OnPropertyChanged("seznamUseku");
            }
        }

        public string zobrazeneJmeno
        {
            get
            {
                // Surname first: prijmeni Xy and jmeno Ab give Xy Ab. A null part adds nothing,
                // which leaves the space and the other part.
                return prijmeni + " " + jmeno;
            }
            set
            {
                // The setter stores nothing: assigning any value only raises the notification, and
                // the getter's result stays the same.
                OnPropertyChanged("zobrazeneJmeno");
            }
        }

        public string inicial
        {
            get
            {
                // First character of each part, surname first, so Xy and Ab give XA. Both parts
                // must be non-empty strings when this is read. The setter below stores nothing, as
                // with zobrazeneJmeno.
                return prijmeni[0].ToString() + jmeno[0].ToString();
            }
            set
            {
                OnPropertyChanged("inicial");
            }
        }

        /// <summary>
        /// Loaded by KontaktniOsoba.HledejKontaktPodleNT. On save, the edit dialog in
        /// MainWindowViewModel replaces this reference with a new object instead of changing the
        /// existing one.
        /// </summary>
        public KompetencniMatice.Models.KontaktniOsoba kontaktniOsoba
        {
            get
            {
                return _kontaktniOsoba;
            }
            set
            {
                if (_kontaktniOsoba == value)
                    return;
                _kontaktniOsoba = value;
                OnPropertyChanged("kontaktniOsoba");
            }
        }
    }
}
