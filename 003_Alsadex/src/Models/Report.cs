/*
 * Holds the dashboard counts for one department and derives two percentages from them. Each count
 * setter ignores an unchanged value. The counts that feed a percentage also raise
 * OnPropertyChanged for both percentage properties, so bound views read them again. The
 * percentages are computed from the counts on every read.
 */
using Alsadex.ViewModels;

namespace Alsadex.Models
{
    class Report : ViewModelBase
    {
        private int _pocetZam;
        private int _pocetZaskolovanych;
        private int _pocetInzeratu;
        private int _pocetMychInzeratu;
        private int _pocetZapujcenychZam;
        private double _procentoZaskolovanych;
        private double _procentoZapujenych;

        public int pocetZam
        {
            get
            {
                return _pocetZam;
            }
            set
            {
                if (_pocetZam == value)
                    return;
                _pocetZam = value;
                OnPropertyChanged("pocetZam");
                OnPropertyChanged("procentoZapujenych");
                OnPropertyChanged("procentoZaskolovanych");
            }
        }

        public int pocetZaskolovanych
        {
            get
            {
                return _pocetZaskolovanych;
            }
            set
            {
                if (_pocetZaskolovanych == value)
                    return;
                _pocetZaskolovanych = value;
                OnPropertyChanged("pocetZaskolovanych");
                OnPropertyChanged("procentoZapujenych");
                OnPropertyChanged("procentoZaskolovanych");
            }
        }

        /// <summary>
        /// The advert counts feed no percentage, so their setters notify only themselves.
        /// </summary>
        public int pocetInzeratu
        {
            get
            {
                return _pocetInzeratu;
            }
            set
            {
                if (_pocetInzeratu == value)
                    return;
                _pocetInzeratu = value;
                OnPropertyChanged("pocetInzeratu");
            }
        }

        public int pocetMychInzeratu
        {
            get
            {
                return _pocetMychInzeratu;
            }
            set
            {
                if (_pocetMychInzeratu == value)
                    return;
                _pocetMychInzeratu = value;
                OnPropertyChanged("pocetMychInzeratu");
            }
        }

        public int pocetZapujcenychZam
        {
            get
            {
                return _pocetZapujcenychZam;
            }
            set
            {
                if (_pocetZapujcenychZam == value)
                    return;
                _pocetZapujcenychZam = value;
                OnPropertyChanged("pocetZapujcenychZam");
                OnPropertyChanged("procentoZapujenych");
                OnPropertyChanged("procentoZaskolovanych");
            }
        }

        public double procentoZaskolovanych
        {
            get
            {
               // Zero staff or zero trainees gives 0 instead of a division. The multiplication and
               // division are done on ints, so the result is truncated before it becomes a double:
               // 6 trainees out of 40 staff gives 600 / 40 = 15.
               if(pocetZaskolovanych!=0 && pocetZam!=0)
                    return (pocetZaskolovanych * 100 / pocetZam);
                return 0;
            }
            set
            {
                if (_procentoZaskolovanych == value)
                    return;
                _procentoZaskolovanych = value;
                OnPropertyChanged("procentoZaskolovanych");
            }
        }

        public double procentoZapujenych
        {
            get
            {
                // Adds the trainee percentage to the loaned percentage, giving a combined share.
                // With 40 staff, 3 loaned and 6 in training, 300 / 40 truncates to 7, and adding
                // 15 gives 22. When nobody is loaned it returns 0, even if some staff are in
                // training.
                if(pocetZapujcenychZam !=0 && pocetZam!=0)
                    return ((pocetZapujcenychZam * 100 / pocetZam) + procentoZaskolovanych);
                return 0;
            }
            set
            {
                if (_procentoZapujenych == value)
                    return;
                _procentoZapujenych = value;
                OnPropertyChanged("procentoZapujenych");
            }
        }
    }
}
