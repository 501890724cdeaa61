/*
 * View model for a form that either creates a new employee or edits an existing one, depending on
 * which constructor runs. Both constructors start loading the shift-model and position lists on a
 * background task and then wire the save and close commands. Saving validates the fields in a
 * fixed order and then either updates or inserts the record. After a successful insert it seeds a
 * checklist and a first evaluation for the new id, then raises ZpetSeZam with the saved employee;
 * cancelling or a successful edit raises Zpet instead. Any failure shows a message by switching
 * Chyba on for a few seconds from a background task.
 */
using KompetencniMatice.Commands;
using KompetencniMatice.Helpers;
using KompetencniMatice.Models;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace KompetencniMatice.ViewModels.ZamVM
{
    internal class ZadaniZamViewModel : ViewModelBase, IPageViewModel
    {
        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check.
        /// Being static, their subscribers are shared by every instance of this view model.
        /// </summary>
        public static event EventHandlerZpetSNovymZam ZpetSeZam = (Zamestnanec d) => { };
        public static event EventHandlerZpet Zpet = () => { };
        /// <summary>
        /// True only when the editing constructor runs. It makes Ulozit call EditaceZamestnanece
        /// instead of VlozitZamestnance, and it makes Kontrola skip the duplicate check.
        /// </summary>
        private bool update = false;

        public RelayCommand UlozitCommand { get; private set; }

        public RelayCommand ZavriZadaniCommand { get; private set; }

        public string Name
        {
            get
            {
                return "Zadani";
            }
        }

        private Zamestnanec _zam;
        public Zamestnanec Zam
        {
            get
            {
                return _zam;
            }
            set
            {
                // Raises PropertyChanged only on a real change, and every setter in this class
                // follows the same pattern.
                if (_zam != value)
                {
                    _zam = value;
                    OnPropertyChanged("Zam");
                }
            }
        }

        private bool _chyba = false;
        /// <summary>
        /// Shows the error when true; the text comes from ChybaPopis. It is switched on and off
        /// from thread-pool tasks, not from the UI thread.
        /// </summary>
        public bool Chyba
        {
            get
            {
                return _chyba;
            }
            set
            {
                if (_chyba != value)
                {
                    _chyba = value;
                    OnPropertyChanged("Chyba");
                }
            }
        }

        private string _chybaPopis;
        public string ChybaPopis
        {
            get
            {
                return _chybaPopis;
            }
            set
            {
                if (_chybaPopis != value)
                {
                    _chybaPopis = value;
                    OnPropertyChanged("ChybaPopis");
                }
            }
        }

        private ObservableCollection<SmenovyModel> _smenoveModelyProVyber;
        public ObservableCollection<SmenovyModel> SmenoveModelyProVyber
        {
            get
            {
                return _smenoveModelyProVyber;
            }
            set
            {
                if (_smenoveModelyProVyber != value)
                {
                    _smenoveModelyProVyber = value;
                    OnPropertyChanged("SmenoveModelyProVyber");
                }
            }
        }

        private ObservableCollection<Pozice> _poziceProVyber;
        public ObservableCollection<Pozice> PoziceProVyber
        {
            get
            {
                return _poziceProVyber;
            }
            set
            {
                if (_poziceProVyber != value)
                {
                    _poziceProVyber = value;
                    OnPropertyChanged("PoziceProVyber");
                }
            }
        }

        private bool _isBusy = false;
        /// <summary>
        /// Set around the list loading and around seeding a new employee's checklist and
        /// evaluation.
        /// </summary>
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

        /// <summary>
        /// vytvařim nového zamestnance na zadavani
        /// </summary>
        public ZadaniZamViewModel()
        {
            Zam = new Zamestnanec();
            // Today's date is the default, so the 1900 check in Kontrola passes unless the user
            // enters an earlier date.
            Zam.datumNastupu = DateTime.Now;
            NactiDataProCB();
            UlozitCommand = new RelayCommand(param => Ulozit());
            ZavriZadaniCommand = new RelayCommand(param => ZavriZadani());            
        }

        /// <summary>
        /// vytavrim editacni polozku pro existujiciho zamestnance
        /// </summary>
        /// <param name="zamestnanec"></param>
        public ZadaniZamViewModel(Zamestnanec zamestnanec)
        {
            update = true;
            // Zamestnanec is a class, so the form edits the caller's object directly, and the
            // changes stay in it even if saving fails.
            Zam = zamestnanec;
            NactiDataProCB();
            UlozitCommand = new RelayCommand(param => Ulozit());
            ZavriZadaniCommand = new RelayCommand(param => ZavriZadani());
        }

        /// <summary>
        /// načítám data pro cb
        /// </summary>
        private void NactiDataProCB()
        {
            // Runs on the thread pool, so the constructor returns before the lists exist. Both
            // selection sources stay null until this task assigns them, and their change
            // notifications come from the background thread.
            System.Threading.Tasks.Task.Run(() =>
            {
                IsBusy = true;
                SmenoveModelyProVyber = SmenovyModel.SelectSmenoveModelyProCB();
                PoziceProVyber = Pozice.SelectPoziceProCB();
                IsBusy = false;
            });
        }

        /// <summary>
        /// ukladani a zavření
        /// </summary>
        private void Ulozit()
        {
            // On failure, Kontrola has already put the message in ChybaPopis, so the else branch
            // only needs to switch Chyba on.
            if (Kontrola())
            {
                //editace
                if (update)
                {
                    if (!Zamestnanec.EditaceZamestnanece(Zam))
                    {
                        // The 2 s Sleep runs on a pool thread, so the caller is not blocked while
                        // the message is visible.
                        System.Threading.Tasks.Task.Run(() =>
                        {
                            Chyba = true;
                            ChybaPopis = "Nastala chyba při ukládání";
                            System.Threading.Thread.Sleep(2000);
                            Chyba = false;
                        });
                    }
                    else
                    { ZavriZadani(); }
                }
                else //novy zamestnanec
                {
                    // The returned id is stored on Zam, and 0 is treated as a failed insert.
                    Zam.id = Zamestnanec.VlozitZamestnance(Zam);

                    if (Zam.id == 0)
                    {
                        System.Threading.Tasks.Task.Run(() =>
                        {
                            Chyba = true;
                            ChybaPopis = "Nastala chyba při ukládání";
                            System.Threading.Thread.Sleep(2000);
                            Chyba = false;
                        });
                    }
                    else
                    {
                        // Both seeding calls need the new id, so they can only run after a
                        // successful insert. They run synchronously before the form closes.
                        IsBusy = true;

                        //start checklistu
                        eTraining.Models.CheckListZam.VlozitPrvniDataProKartu(eTraining.Models.CheckListZam.SelectCheckListProNovehoZam(Zam.id));

                        //start hodnoceni
                        eTraining.Models.Hodnoceni.VlozitPrvniHodnoceni(Zam.id);

                        IsBusy = false;
                        // Passes the saved employee, including its new id, to the ZpetSeZam
                        // subscribers.
                        ZavriZadaniSeZam();
                    }
                }
            }
            else //chyba
            {
                // The validation message stays visible for 3 s, which is longer than the 2 s used
                // for save errors.
                System.Threading.Tasks.Task.Run(() =>
                {
                    Chyba = true;
                    System.Threading.Thread.Sleep(3000);
                    Chyba = false;
                });
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, leaving only that message in
        /// ChybaPopis. For example, if both jmeno and pozice are empty, only the jmeno message is
        /// shown. Any date before 1 January 1900 is rejected, including DateTime.MinValue.
        /// </summary>
        private bool Kontrola()
        {
            if (string.IsNullOrEmpty(Zam.osCislo))
            {
                ChybaPopis = "Vyplňte os. číslo";
                return false;
            }
            else if (string.IsNullOrEmpty(Zam.jmeno))
            {
                ChybaPopis = "Vyplňte jméno";
                return false;
            }
            else if (string.IsNullOrEmpty(Zam.prijmeni))
            {
                ChybaPopis = "Vyplňte příjmení";
                return false;
            }
            else if (string.IsNullOrEmpty(Zam.stredisko))
            {
                ChybaPopis = "Vyplňte středisko";
                return false;
            }
            else if (Zam.datumNastupu < new DateTime(1900, 1, 1))
            {
                ChybaPopis = "Vyplňte platné datum nástupu";
                return false;
            }
            else if (string.IsNullOrEmpty(Zam.pohlavi))
            {
                ChybaPopis = "Vyberte pohlaví";
                return false;
            }
            else if (string.IsNullOrEmpty(Zam.smenovyModel))
            {
                ChybaPopis = "Vyberte směnový model";
                return false;
            }
            else if (string.IsNullOrEmpty(Zam.pozice))
            {
                ChybaPopis = "Vyberte pozici";
                return false;
            }
            else if (!update && Zamestnanec.CheckZalozeni(Zam.osCislo, Zam.datumNastupu))
            {
                ChybaPopis = "Tento uživatel je již založen";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Used by the close command and after a successful edit; it passes no data back.
        /// </summary>
        private void ZavriZadani()
        {
            Zpet();
        }

        /// <summary>
        /// Used only after a successful insert.
        /// </summary>
        private void ZavriZadaniSeZam()
        {
            ZpetSeZam(Zam);
        }
    }
}
