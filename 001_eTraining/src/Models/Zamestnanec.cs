/*
 * Employee model with a training record, bound to the UI through property-change notifications,
 * plus static methods that read and write the SQL Server tables Zamestnanec and Zaskoleni.
 * SelectZam and SelectFiltrovaniZamestnanci build instances from a 21-column join and derive
 * pocetDniZaskoleni and verzeZaskoleni from the start, closing and deadline dates at load time.
 * VlozitZamestnance inserts the employee, then the matching Zaskoleni row, and calls
 * SmazatZamestnance to remove the employee again if the second insert fails. EditaceZamestnanece
 * likewise updates Zamestnanec and then calls EditaceZaskoleniZamestnanece. Each static method
 * opens its own connection from ConnectionString.connectionString and catches any exception, which
 * it shows in a MessageBox. It then returns the value it holds at that point (a list, false or 0)
 * instead of throwing. SelectZam and VlozitZamestnance read the section id from
 * Settings.Default.idUseku, not from the object.
 */
using eTraining.Properties;
using eTraining.ViewModels;
using Support;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;

namespace eTraining.Models
{
    public class Zamestnanec : ViewModelBase
    {
        //vlastnosti
        int _id;
        /// <summary>
        /// Text columns of the Zamestnanec table; after a load through the select methods none of
        /// them is null, because a database NULL becomes an empty string.
        /// </summary>
        string _osCislo, _jmeno, _prijmeni, _stredisko, _kategorie, _smenovyModel, _pozice, _pohlavi;
        
        string _ulozil;
        DateTime _casUlozeni;
        /// <summary>
        /// These three come from the joined Zaskoleni row, not from Zamestnanec, and only
        /// UlozitHodnoceni writes them back.
        /// </summary>
        string _ocSkolitele, _jmenoSkolitele, _linka;

        DateTime _datumNastupu;
        bool _uzavreno = false;
        /// <summary>
        /// Both stay null when the column is NULL; the select methods assign them only for non-NULL
        /// values, and the write methods send NULL back for a null value.
        /// </summary>
        DateTime? _uzavrenoDatum, _terminZaskoleni;
        string _poznamka;
        int _idUseku;
        /// <summary>
        /// Not filled by any of the select methods here; only the copy constructor touches it.
        /// </summary>
        ObservableCollection<Hodnoceni> _seznamHodnoceni;
        bool _aktivni;       //pro odchody
        /// <summary>
        /// Derived by the select methods at load time and never written to the database.
        /// </summary>
        int _pocetDniZaskoleni;
        /// <summary>
        /// Holds the 1 to 7 category set by the select methods; writing the field directly raises
        /// no change notification, unlike the property.
        /// </summary>
        public int _verzeZaskoleni;

        #region GET|SET
        /// <summary>
        /// Notifying setters return early when the new value equals the stored one, so
        /// PropertyChanged fires only on a real change.
        /// </summary>
        public int id{
            get { return _id; }
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged("id");
            }
        }
        public string osCislo{
            get { return _osCislo; }
            set
            {
                if (_osCislo == value) return;
                _osCislo = value;
                OnPropertyChanged("osCislo");
            }
        }
        public string jmeno{
            get { return _jmeno; }
            set
            {
                if (_jmeno == value) return;
                _jmeno = value;
                OnPropertyChanged("jmeno");
                // zobrazeneJmeno is computed from jmeno and prijmeni, so it is announced here too
                // or bound views would keep the old full name.
                OnPropertyChanged("zobrazeneJmeno");
            }
        }
        public string prijmeni{
            get { return _prijmeni; }
            set
            {
                if (_prijmeni == value) return;
                _prijmeni = value;
                OnPropertyChanged("prijmeni");
                // Same reason as in jmeno: the computed display name depends on this value.
                OnPropertyChanged("zobrazeneJmeno");
            }
        }
        public string stredisko{
            get { return _stredisko; }
            set
            {
                if (_stredisko == value) return;
                _stredisko = value;
                OnPropertyChanged("stredisko");
            }
        }
        public DateTime datumNastupu
        {
            get { return _datumNastupu; }
            set
            {
                if (_datumNastupu == value) return;
                _datumNastupu = value;
                OnPropertyChanged("datumNastupu");
            }
        }
        public string kategorie
        {
            get { return _kategorie; }
            set
            {
                if (_kategorie == value) return;
                _kategorie = value;
                OnPropertyChanged("kategorie");
            }
        }
        public string smenovyModel
        {
            get { return _smenovyModel; }
            set
            {
                if (_smenovyModel == value) return;
                _smenovyModel = value;
                OnPropertyChanged("smenovyModel");
            }
        }
        public string pozice
        {
            get { return _pozice; }
            set
            {
                if (_pozice == value) return;
                _pozice = value;
                OnPropertyChanged("pozice");
            }
        }
        public string pohlavi
        {
            get { return _pohlavi; }
            set
            {
                if (_pohlavi == value) return;
                _pohlavi = value;
                OnPropertyChanged("pohlavi");
            }
        }

        /// <summary>
        /// This setter, like those of casUlozeni, ocSkolitele, jmenoSkolitele, linka, idUseku and
        /// pocetDniZaskoleni, stores the value without notification, so a bound view does not
        /// refresh when it changes.
        /// </summary>
        public string ulozil {
            get { return _ulozil; }
            set { _ulozil = value; }
        }
        public DateTime casUlozeni{
            get { return _casUlozeni; }
            set { _casUlozeni = value; }
        }
        public string ocSkolitele{
            get { return _ocSkolitele; }
            set { _ocSkolitele = value; }
        }
        public string jmenoSkolitele{
            get { return _jmenoSkolitele; }
            set { _jmenoSkolitele = value; }
        }
        public string linka{
            get { return _linka; }
            set { _linka = value; }
        }

        public string zobrazeneJmeno{
            // Surname first, then the first name, separated by one space; a null part counts as
            // empty, so a null surname with first name "A" gives " A".
            get { return prijmeni + " " + jmeno; }
            // The assigned value is discarded; setting this property only raises the notification
            // so bindings re-read the getter.
            set{ OnPropertyChanged("zobrazeneJmeno"); }
        }
        public bool uzavreno
        {
            get { return _uzavreno; }
            set
            {
                if (_uzavreno == value) return;
                _uzavreno = value;
                OnPropertyChanged("uzavreno");
            }
        }
        public DateTime? uzavrenoDatum
        {
            get { return _uzavrenoDatum; }
            set
            {
                // Lifted nullable comparison: null equals null, and null never equals a date, so
                // clearing or setting the date both notify.
                if (_uzavrenoDatum == value) return;
                _uzavrenoDatum = value;
                OnPropertyChanged("uzavrenoDatum");
            }
        }
        public string poznamka{
            get { return _poznamka; }
            set
            {
                if (_poznamka == value) return;
                _poznamka = value;
                OnPropertyChanged("poznamka");
            }
        }
        public DateTime? terminZaskoleni{
            get { return _terminZaskoleni; }
            set
            {
                if (_terminZaskoleni == value) return;
                _terminZaskoleni = value;
                OnPropertyChanged("terminZaskoleni");
            }
        }
        public ObservableCollection<Hodnoceni> seznamHodnoceni
        {
            get { return _seznamHodnoceni; }
            set
            {
                // Compares references, so assigning a different collection with the same items
                // still notifies.
                if (_seznamHodnoceni == value) return;
                _seznamHodnoceni = value;
                OnPropertyChanged("seznamHodnoceni");
            }
        }
        public bool aktivni
        {
            get { return _aktivni; }
            set
            {
                if (_aktivni == value) return;
                _aktivni = value;
                OnPropertyChanged("aktivni");
            }
        }
        public int idUseku
        {
            get { return _idUseku; }
            // VlozitZamestnance takes the section id from Settings.Default.idUseku, not from this
            // property.
            set { _idUseku = value; }
        }
        public int pocetDniZaskoleni
        {
            get { return _pocetDniZaskoleni; }
            set { _pocetDniZaskoleni = value; }
        }
        public int verzeZaskoleni
        {
            get { return _verzeZaskoleni; }
            set
            {
                if (_verzeZaskoleni == value) return;
                _verzeZaskoleni = value;
                OnPropertyChanged("verzeZaskoleni");
            }
        }
        #endregion

        /// <summary>
        /// Leaves every field at its default: uzavreno false, the nullable dates and
        /// seznamHodnoceni null, numbers 0.
        /// </summary>
        public Zamestnanec()
        {
        }

        //konstruktor pro načítání dat
        public Zamestnanec(Zamestnanec zam)
        {
            // Writes the backing fields directly, so the copy raises no notifications while it is
            // filled; zam must not be null.
            _id = zam.id;
            _osCislo = zam.osCislo;
            _jmeno = zam.jmeno;
            _prijmeni = zam.prijmeni;
            _stredisko = zam.stredisko;
            _datumNastupu = zam.datumNastupu;
            _kategorie = zam.kategorie;
            _smenovyModel = zam.smenovyModel;
            _pozice = zam.pozice;
            _pohlavi = zam.pohlavi;

            _ulozil = zam.ulozil;
            _casUlozeni = zam.casUlozeni;
            _ocSkolitele = zam.ocSkolitele;
            _jmenoSkolitele = zam.jmenoSkolitele;
            _linka = zam.linka;

            _uzavreno = zam.uzavreno;
            _uzavrenoDatum = zam.uzavrenoDatum;
            // Unlike the other lines, this goes through the property setter and raises
            // PropertyChanged for poznamka.
            poznamka = zam.poznamka;
            // The new collection holds the same Hodnoceni objects, so edits to an item show in
            // both copies; a null list stays null.
            if(zam.seznamHodnoceni != null)
                _seznamHodnoceni = new ObservableCollection<Hodnoceni>(zam.seznamHodnoceni);
            // idUseku, pocetDniZaskoleni and verzeZaskoleni are not copied and stay 0 in the new
            // object.
            _aktivni = zam.aktivni;
            _terminZaskoleni = zam.terminZaskoleni;
        }


        //Vybere ze seznamu všechny zaměstnance, kteří v současné době pracují (stačí to porovnání s menu listboxem - seznam departmentů)
        public static ObservableCollection<Zamestnanec> SelectZam()
        {
            // Returns the active employees of the section from the settings, each with its
            // training data and derived day count and category; on a connection error it returns
            // the rows read so far, possibly none.
            ObservableCollection<Zamestnanec> seznam = new ObservableCollection<Zamestnanec>();

            // The inner join leaves out any employee without a Zaskoleni row. Open records come
            // first (uzavreno 0 sorts before 1), then the newest start date, then surname. The
            // reader below maps columns by position, so this select list order must not change.
            string sqlStr = "SELECT a.id, a.osCislo, a.jmeno, a.prijmeni, a.stredisko, a.datumNastupu, a.ulozil, a.casUlozeni, b.ocSkolitele, b.jmenoSkolitele" +
                            ", b.linka, b.uzavreno, b.uzavrenoDatum, b.poznamka, a.idUseku, b.terminZaskoleni, a.aktivni, a.pohlavi, a.smenovyModel, a.pozice, a.kategorie" +
                            " FROM Zamestnanec AS a" +
                            " JOIN Zaskoleni AS b" +
                            " ON b.idZam = a.id" +
                            " WHERE a.iduseku = " + Settings.Default.idUseku.ToString() +
                            " AND a.aktivni = 1" +
                            " ORDER BY b.uzavreno, a.datumNastupu DESC, a.prijmeni";

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand(sqlStr, connection);
                    SqlDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        Zamestnanec z = new Zamestnanec();
                        // Columns 0, 5 and 7 are read with typed getters, which throw on NULL;
                        // that ends the loop in the catch, and the rows already added are still
                        // returned.
                        z.id = reader.GetInt32(0);
                        // GetValue(...).ToString() turns a DBNull into an empty string, which is
                        // why the text properties are never null after loading.
                        z.osCislo = reader.GetValue(1).ToString();
                        z.jmeno = reader.GetValue(2).ToString();
                        z.prijmeni = reader.GetValue(3).ToString();
                        z.stredisko = reader.GetValue(4).ToString();
                        z.datumNastupu = reader.GetDateTime(5);
                        z.ulozil = reader.GetValue(6).ToString();
                        z.casUlozeni = reader.GetDateTime(7);
                        z.ocSkolitele = reader.GetValue(8).ToString();
                        z.jmenoSkolitele = reader.GetValue(9).ToString();
                        z.linka = reader.GetValue(10).ToString();
                        // Column 11 is read as a bit; a NULL here also throws and ends the load.
                        z.uzavreno = reader.GetBoolean(11);
                        if (reader.GetValue(12) != DBNull.Value)
                            z.uzavrenoDatum = reader.GetDateTime(12);
                        z.poznamka = reader.GetValue(13).ToString();

                        if (reader.GetValue(15) != DBNull.Value)
                            z.terminZaskoleni = reader.GetDateTime(15);
                        // A closed record measures days from the start date to the closing day
                        // (time of day dropped). If it closed on or before the deadline, the band
                        // is 4 for up to 14 days, 5 for 15 to 31 and 6 beyond. Otherwise it is 7,
                        // which also covers a null deadline, since comparing with null is false.
                        // Example: start on day 0, closed on day 19, deadline day 25 gives 19 days
                        // and category 5.
                        if (z.uzavrenoDatum != null)
                        {
                            z.pocetDniZaskoleni = (z.uzavrenoDatum.Value.Date - z.datumNastupu).Days;
                            if (z.uzavrenoDatum.Value.Date <= z.terminZaskoleni)
                            {
                                // Days here can be negative if the closing day precedes the start,
                                // and that still lands in category 4; the > 14 test in the next
                                // branch is always true when reached.
                                if (z.pocetDniZaskoleni <= 14)
                                    z.verzeZaskoleni = 4;
                                else if (z.pocetDniZaskoleni > 14 && z.pocetDniZaskoleni <= 31)
                                    z.verzeZaskoleni = 5;
                                else
                                    z.verzeZaskoleni = 6;
                            }
                            else
                                z.verzeZaskoleni = 7;
                        }
                        else
                        {
                            // An open record counts days from the start to today. It is 1 when
                            // under 15 days and the deadline is not past, 2 when 15 or more and
                            // the deadline is not past, and otherwise 3. Example: started 20 days
                            // ago, deadline tomorrow gives 20 days and category 2.
                            z.pocetDniZaskoleni = (DateTime.Now.Date - z.datumNastupu).Days;
                            // A start date in the future gives a negative count, which is raised
                            // to 0 only while the deadline is not past; with a null deadline the
                            // negative value stays and the category is 3.
                            if (z.pocetDniZaskoleni < 0 && DateTime.Now.Date <= z.terminZaskoleni)
                                z.pocetDniZaskoleni = 0;
                            if (z.pocetDniZaskoleni < 15 && DateTime.Now.Date <= z.terminZaskoleni)
                                z.verzeZaskoleni = 1;
                            else if (z.pocetDniZaskoleni >= 15 && DateTime.Now.Date <= z.terminZaskoleni)
                                z.verzeZaskoleni = 2;
                            else
                                z.verzeZaskoleni = 3;
                        }
                        // These remaining columns are set after the classification, which does not
                        // depend on them.
                        z.aktivni = reader.GetBoolean(16);
                        z.pohlavi = reader.GetValue(17).ToString();
                        z.smenovyModel = reader.GetValue(18).ToString();
                        z.pozice = reader.GetValue(19).ToString();
                        z.kategorie = reader.GetValue(20).ToString();

                        seznam.Add(z);
                    }
                    command.Dispose();
                }
                catch (Exception ex)
                {
                    // The caption and the exception text are the only report; the method still
                    // returns normally.
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally { connection.Close(); }
            }
            


            return seznam;
        }

        //Podle parametrů zjistí, jestli už nějaký v databázi existuje
        public static bool CheckZalozeni(string osCislo, DateTime nastup)
        {
            // Reports whether an employee row with this personal number and start date already
            // exists; a connection error also yields false, indistinguishable from no match.
            bool existuje = false;

            string sqlStr = "SELECT COUNT(id) FROM Zamestnanec WHERE osCislo = @osCislo AND datumNastupu = @datumNastupu";

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand(sqlStr, connection);
                    // A null number is sent as NULL, and under SQL's default null comparison no
                    // row equals NULL, so the count is 0.
                    if (osCislo != null) command.Parameters.AddWithValue("@osCislo", osCislo);
                    else command.Parameters.AddWithValue("@osCislo", DBNull.Value);
                    // The time of day is dropped, so the parameter is the start date at midnight.
                    command.Parameters.AddWithValue("@datumNastupu", nastup.Date);
                    SqlDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        // COUNT returns exactly one row, so this loop runs once.
                        if (reader.GetInt32(0) > 0)
                        {
                            existuje = true;
                        }
                    }
                    command.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally { connection.Close(); }
            }


            return existuje;
        }

        //Vrátí počet otevřených zaškolení úseku
        public static int PocetOtevrenychZaskoleni(int idUseku)
        {
            // Counts open training records (uzavreno 0) of active employees in the given section;
            // the caller's idUseku is used, not the settings value. It returns 0 on error.
            int pocet = 0;

            string sqlStr = "SELECT COUNT(a.id) FROM Zamestnanec AS a JOIN Zaskoleni AS b ON b.idZam = a.id WHERE b.uzavreno = 0 AND a.aktivni = 1 AND a.idUseku = " + idUseku.ToString();

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand(sqlStr, connection);
                    SqlDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        // The aggregate yields a single row, so this assignment runs once.
                        pocet = reader.GetInt32(0);
                    }
                    command.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally { connection.Close(); }
            }
            return pocet;
        }

        
        //Načte zaměstnance podle zadaného SQL dotazu
        public static ObservableCollection<Zamestnanec> SelectFiltrovaniZamestnanci(string sqlStr)
        {
            // Runs the caller's SQL text as given. Its result must have the same 21 columns in the
            // same order as the query in SelectZam, because the mapping below reads by position.
            ObservableCollection<Zamestnanec> seznam = new ObservableCollection<Zamestnanec>();

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand(sqlStr, connection);
                    SqlDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        Zamestnanec z = new Zamestnanec();
                            // This mapping and the classification below repeat SelectZam line by
                            // line; a change to one has to be made in the other or the two lists
                            // will disagree.
                            z.id = reader.GetInt32(0);
                            z.osCislo = reader.GetValue(1).ToString();
                            z.jmeno = reader.GetValue(2).ToString();
                            z.prijmeni = reader.GetValue(3).ToString();
                            z.stredisko = reader.GetValue(4).ToString();
                            z.datumNastupu = reader.GetDateTime(5);
                            z.ulozil = reader.GetValue(6).ToString();
                            z.casUlozeni = reader.GetDateTime(7);
                            z.ocSkolitele = reader.GetValue(8).ToString();
                            z.jmenoSkolitele = reader.GetValue(9).ToString();
                            z.linka = reader.GetValue(10).ToString();
                            z.uzavreno = reader.GetBoolean(11);
                            if (reader.GetValue(12) != DBNull.Value)
                                z.uzavrenoDatum = reader.GetDateTime(12);
                            z.poznamka = reader.GetValue(13).ToString();

                            if (reader.GetValue(15) != DBNull.Value)
                                z.terminZaskoleni = reader.GetDateTime(15);
                            // Same 4 to 7 banding for closed records as in SelectZam, including
                            // category 7 for a null deadline.
                            if (z.uzavrenoDatum != null)
                            {
                                z.pocetDniZaskoleni = (z.uzavrenoDatum.Value.Date - z.datumNastupu).Days;
                                if (z.uzavrenoDatum.Value.Date <= z.terminZaskoleni)
                                {
                                    if (z.pocetDniZaskoleni <= 14)
                                        z.verzeZaskoleni = 4;
                                    else if (z.pocetDniZaskoleni > 14 && z.pocetDniZaskoleni <= 31)
                                        z.verzeZaskoleni = 5;
                                    else
                                        z.verzeZaskoleni = 6;
                                }
                                else
                                    z.verzeZaskoleni = 7;
                            }
                            else
                            {
                                // As in SelectZam, today's date is compared without the time of
                                // day, so the deadline day itself still counts as in time.
                                z.pocetDniZaskoleni = (DateTime.Now.Date - z.datumNastupu).Days;
                                if (z.pocetDniZaskoleni < 0 && DateTime.Now.Date <= z.terminZaskoleni)
                                    z.pocetDniZaskoleni = 0;
                                if (z.pocetDniZaskoleni < 15 && DateTime.Now.Date <= z.terminZaskoleni)
                                    z.verzeZaskoleni = 1;
                                else if (z.pocetDniZaskoleni >= 15 && DateTime.Now.Date <= z.terminZaskoleni)
                                    z.verzeZaskoleni = 2;
                                else
                                    z.verzeZaskoleni = 3;
                            }
                        // Read after the classification, as in SelectZam.
                        z.aktivni = reader.GetBoolean(16);
                        z.pohlavi = reader.GetValue(17).ToString();
                        z.smenovyModel = reader.GetValue(18).ToString();
                        z.pozice = reader.GetValue(19).ToString();
                        z.kategorie = reader.GetValue(20).ToString();

                        seznam.Add(z);
                    }
                    command.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally { connection.Close(); }
            }


            return seznam;
        }

        //Vloží do databáze nového zaměstnance
        public static int VlozitZamestnance(Zamestnanec zamestnanec)
        {
            // The INSERT and SELECT SCOPE_IDENTITY() run as one batch, so ExecuteScalar returns
            // the identity generated by this insert; it comes back as a decimal, hence
            // Convert.ToInt32.
            var sqlStr = "INSERT INTO Zamestnanec (osCislo, jmeno, prijmeni, stredisko, datumNastupu, ulozil, casUlozeni, idUseku, aktivni, kategorie, pohlavi, smenovyModel, pozice) VALUES" +
                " (@osCislo, @jmeno, @prijmeni, @stredisko, @datumNastupu, @ulozil, @casUlozeni, @idUseku, @aktivni, @kategorie, @pohlavi, @smenovyModel, @pozice) SELECT SCOPE_IDENTITY();";
            // Stays 0 unless the insert succeeds, so callers can read 0 as failure.
            int id = 0;

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand(sqlStr, connection);
                    command.Parameters.AddWithValue("@osCislo", zamestnanec.osCislo);
                    command.Parameters.AddWithValue("@jmeno", zamestnanec.jmeno);
                    command.Parameters.AddWithValue("@prijmeni", zamestnanec.prijmeni);
                    command.Parameters.AddWithValue("@stredisko", zamestnanec.stredisko);
                    command.Parameters.AddWithValue("@datumNastupu", zamestnanec.datumNastupu);
                    // The author column gets a fixed value here, not the object's ulozil, and
                    // casUlozeni gets the current local time.
                    command.Parameters.AddWithValue("@ulozil", "usr0001");
                    command.Parameters.AddWithValue("@casUlozeni", DateTime.Now);
                    // The section comes from the settings, and the new employee always starts
                    // active.
                    command.Parameters.AddWithValue("@idUseku", Settings.Default.idUseku);
                    command.Parameters.AddWithValue("@aktivni", true);
                    // Only kategorie is mapped from null to DBNull. osCislo, jmeno, prijmeni,
                    // stredisko, pohlavi, smenovyModel and pozice are passed as they are, and
                    // AddWithValue with a null value sends no value. The command then fails, the
                    // catch runs, and 0 is returned.
                    if (zamestnanec.kategorie != null)
                        command.Parameters.AddWithValue("@kategorie", zamestnanec.kategorie);
                    else
                        command.Parameters.AddWithValue("@kategorie", DBNull.Value);
                    command.Parameters.AddWithValue("@pohlavi", zamestnanec.pohlavi);
                    command.Parameters.AddWithValue("@smenovyModel", zamestnanec.smenovyModel);
                    command.Parameters.AddWithValue("@pozice", zamestnanec.pozice);

                    id = Convert.ToInt32(command.ExecuteScalar());
                    command.Dispose();
                    // The new id is written back to the object because VlozitZaskoleniZamestnance
                    // uses it as the key of the training row.
                    zamestnanec.id = id;
                    // This runs on its own connection and catches its own errors. If it fails, the
                    // employee row is removed again and 0 is returned, since SelectZam lists no
                    // employee without a Zaskoleni row.
                    if (!VlozitZaskoleniZamestnance(zamestnanec))
                    {
                        // Besides the employee row this also clears any rows in the dependent
                        // tables for that id.
                        SmazatZamestnance(id);
                        id = 0;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally { connection.Close(); }
            }
            // Returns the new employee id, or 0 when the insert or the follow-up training insert
            // failed.
            return id;
        }


        //Vloží do databáze záznam o novém zaškolení zaměstnance
        public static bool VlozitZaskoleniZamestnance(Zamestnanec zamestnanec)
        {
            // Inserts an open training record whose own id and idZam are both the employee id, so
            // each employee has one Zaskoleni row with the same key. The trailing SELECT
            // SCOPE_IDENTITY() result is discarded by ExecuteNonQuery.
            bool vlozeno = true;

            var sqlStr = "INSERT INTO Zaskoleni (id, idZam, uzavreno, terminZaskoleni) VALUES (@id, @idZam, @uzavreno, @terminZaskoleni) SELECT SCOPE_IDENTITY();";

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand(sqlStr, connection);
                    command.Parameters.AddWithValue("@id", zamestnanec.id);
                    command.Parameters.AddWithValue("@idZam", zamestnanec.id);
                    command.Parameters.AddWithValue("@uzavreno", false);
                    // The cast to object lets ?? fall back to DBNull when the nullable deadline
                    // has no value; a set deadline is boxed as a DateTime.
                    command.Parameters.AddWithValue("@terminZaskoleni", (object)zamestnanec.terminZaskoleni ?? DBNull.Value);
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
                catch (Exception ex)
                {
                    // False on any error; VlozitZamestnance reacts by deleting the employee it
                    // just inserted.
                    vlozeno = false;
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally { connection.Close(); }
            }
            return vlozeno;
        }




        //Uloží vyplněné hodnocení. Vrací zda se to povedlo
        public static bool UlozitHodnoceni(Zamestnanec zamestnanec)
        {
            // Writes the trainer's number, name and line into the employee's Zaskoleni row,
            // sending NULL for null values. It returns true even when no row matches the id,
            // because the affected-row count is not checked.
            bool ulozeno = true;

            var sqlStr = "UPDATE Zaskoleni SET ocSkolitele=@ocSkolitele, jmenoSkolitele=@jmenoSkolitele, linka=@linka WHERE idZam = " + zamestnanec.id.ToString();

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand(sqlStr, connection);
                    if (zamestnanec.ocSkolitele != null) command.Parameters.AddWithValue("@ocSkolitele", zamestnanec.ocSkolitele);
                    else command.Parameters.AddWithValue("@ocSkolitele", DBNull.Value);
                    if (zamestnanec.jmenoSkolitele != null) command.Parameters.AddWithValue("@jmenoSkolitele", zamestnanec.jmenoSkolitele);
                    else command.Parameters.AddWithValue("@jmenoSkolitele", DBNull.Value);
                    if (zamestnanec.linka != null) command.Parameters.AddWithValue("@linka", zamestnanec.linka);
                    else command.Parameters.AddWithValue("@linka", DBNull.Value);
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
                catch (Exception ex)
                {
                    ulozeno = false;
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally { connection.Close(); }
            }
            return ulozeno;
        }


        public static bool EditaceZamestnanece(Zamestnanec zamestnanec)
        {
            // Updates the Zamestnanec row and then the deadline and note in Zaskoleni. The two
            // updates use separate connections and no transaction, so if the second fails the
            // first stays written, and the method returns false.
            bool editovano = true;

            var sqlStr = "UPDATE Zamestnanec SET osCislo=@osCislo, jmeno=@jmeno, prijmeni=@prijmeni, stredisko=@stredisko, datumNastupu=@datumNastupu, ulozil=@ulozil, casUlozeni=@casUlozeni, kategorie=@kategorie, pohlavi=@pohlavi, smenovyModel=@smenovyModel, pozice=@pozice WHERE id = " + zamestnanec.id.ToString();


            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand(sqlStr, connection);
                    command.Parameters.AddWithValue("@osCislo", zamestnanec.osCislo);
                    command.Parameters.AddWithValue("@jmeno", zamestnanec.jmeno);
                    command.Parameters.AddWithValue("@prijmeni", zamestnanec.prijmeni);
                    command.Parameters.AddWithValue("@stredisko", zamestnanec.stredisko);
                    command.Parameters.AddWithValue("@datumNastupu", zamestnanec.datumNastupu);
                    // As in VlozitZamestnance, the author is a fixed value and the save time is
                    // now; the object's ulozil and casUlozeni are not used.
                    command.Parameters.AddWithValue("@ulozil", "usr0001");
                    command.Parameters.AddWithValue("@casUlozeni", DateTime.Now);
                    if (zamestnanec.kategorie != null) command.Parameters.AddWithValue("@kategorie", zamestnanec.kategorie);
                    else command.Parameters.AddWithValue("@kategorie", DBNull.Value);
                    // These three are passed without a null check, so a null value makes the
                    // update fail and return false.
                    command.Parameters.AddWithValue("@pohlavi", zamestnanec.pohlavi);
                    command.Parameters.AddWithValue("@smenovyModel", zamestnanec.smenovyModel);
                    command.Parameters.AddWithValue("@pozice", zamestnanec.pozice);
                    command.ExecuteNonQuery();
                    command.Dispose();
                    // The nested update catches its own errors and reports them as false.
                    editovano = EditaceZaskoleniZamestnanece(zamestnanec);
                }
                catch (Exception ex)
                {
                    editovano = false;
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally { connection.Close(); }
            }
            return editovano;
        }


        public static bool EditaceZaskoleniZamestnanece(Zamestnanec zamestnanec)
        {
            // Writes the deadline and note with the same null handling as UpdateTerminZaskoleni
            // and posunoutTerminZaskoleni; no row count is checked.
            bool editovano = true;

            var sqlStr = "UPDATE Zaskoleni SET terminZaskoleni=@terminZaskoleni, poznamka=@poznamka WHERE idZam = " + zamestnanec.id.ToString();

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand(sqlStr, connection);
                    command.Parameters.AddWithValue("@terminZaskoleni", (object)zamestnanec.terminZaskoleni ?? DBNull.Value);
                    if (zamestnanec.poznamka != null) command.Parameters.AddWithValue("@poznamka", zamestnanec.poznamka);
                    else command.Parameters.AddWithValue("@poznamka", DBNull.Value);
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
                catch (Exception ex)
                {
                    editovano = false;
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally { connection.Close(); }
            }
            return editovano;
        }

        //Uzavře aktuální záznam o zaškolení zaměstnance
        public static bool UzavritZamestnance(Zamestnanec zamestnanec)
        {
            // Writes the closed flag, closing date and note exactly as set on the object, so the
            // caller must set them first; passing uzavreno false with a null date reopens the
            // record. The derived day count and category change only on the next load.
            bool uzavreno = true;

            var sqlStr = "UPDATE Zaskoleni SET uzavreno=@uzavreno, uzavrenoDatum=@uzavrenoDatum, poznamka=@poznamka WHERE idZam = " + zamestnanec.id.ToString();

                using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand(sqlStr, connection);
                    command.Parameters.AddWithValue("@uzavreno", zamestnanec.uzavreno);
                    // The nullable is passed boxed when it has a value; otherwise NULL is sent
                    // explicitly.
                    if (zamestnanec.uzavrenoDatum.HasValue)
                        command.Parameters.AddWithValue("@uzavrenoDatum", zamestnanec.uzavrenoDatum);
                    else
                        command.Parameters.AddWithValue("@uzavrenoDatum", DBNull.Value);
                    if (zamestnanec.poznamka != null) command.Parameters.AddWithValue("@poznamka", zamestnanec.poznamka);
                    else command.Parameters.AddWithValue("@poznamka", DBNull.Value);
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
                catch (Exception ex)
                {
                    uzavreno = false;
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally { connection.Close(); }
            }
            return uzavreno;
        }

        /// <summary>
        /// Writes the deadline and the note. It returns false only on an exception.
        /// </summary>
        public static bool UpdateTerminZaskoleni(Zamestnanec zamestnanec)
        {
            bool ulozeno = true;

            // The affected-row count is ignored, so an id with no Zaskoleni row still counts as
            // success.
            var sqlStr = "UPDATE Zaskoleni SET terminZaskoleni=@terminZaskoleni, poznamka=@poznamka WHERE idZam = " + zamestnanec.id.ToString();

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand(sqlStr, connection);
                    command.Parameters.AddWithValue("@terminZaskoleni", (object)zamestnanec.terminZaskoleni ?? DBNull.Value);
                    if (zamestnanec.poznamka != null) command.Parameters.AddWithValue("@poznamka", zamestnanec.poznamka);
                    else command.Parameters.AddWithValue("@poznamka", DBNull.Value);
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
                catch (Exception ex)
                {
                    ulozeno = false;
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally { connection.Close(); }
            }
            return ulozeno;
        }

        //ukončí zaměstnance (nastaví ho jako neaktivního)
        public static bool UkoncitZamestnance(Zamestnanec zamestnanec)
        {
            // Marks the employee inactive and stores today's date (time dropped) as the end date.
            // The Zaskoleni row is left as it is, but the employee no longer appears in SelectZam
            // or PocetOtevrenychZaskoleni, which both filter on aktivni = 1.
            bool propusten = true;

            var sqlStr = "UPDATE Zamestnanec SET aktivni=@aktivni, datumUkonceni=@datumUkonceni WHERE id = " + zamestnanec.id.ToString();

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand(sqlStr, connection);
                    command.Parameters.AddWithValue("@aktivni", false);
                    command.Parameters.AddWithValue("@datumUkonceni", DateTime.Now.Date);
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
                catch (Exception ex)
                {
                    propusten = false;
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally { connection.Close(); }
            }
            return propusten;
        }


        //obnoví zaměstnance
        public static bool ObnovitZamestance(Zamestnanec zamestnanec)
        {
            // Only sets the active flag again; datumUkonceni keeps whatever value
            // UkoncitZamestnance stored.
            bool obnoven = true;

            var sqlStr = "UPDATE Zamestnanec SET aktivni=@aktivni WHERE id = " + zamestnanec.id.ToString();

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand(sqlStr, connection);
                    command.Parameters.AddWithValue("@aktivni", true);
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
                catch (Exception ex)
                {
                    obnoven = false;
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally { connection.Close(); }
            }
            return obnoven;
        }

        //posunutí termínu zaškolení
        public static bool posunoutTerminZaskoleni(Zamestnanec zamestnanec)
        {
            bool posunuto = true;

            // A null note or deadline is written as NULL, as in the edit methods.
            var sqlStr = "UPDATE Zaskoleni SET poznamka=@poznamka, terminZaskoleni=@terminZaskoleni WHERE idZam = " + zamestnanec.id.ToString();

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand(sqlStr, connection);
                    // The same cast-to-object pattern as for the deadline lets a null note fall
                    // back to DBNull in one expression.
                    command.Parameters.AddWithValue("@poznamka", (object)zamestnanec.poznamka ?? DBNull.Value);
                    command.Parameters.AddWithValue("@terminZaskoleni", (object)zamestnanec.terminZaskoleni ?? DBNull.Value);
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
                catch (Exception ex)
                {
                    posunuto = false;
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally { connection.Close(); }
            }
            return posunuto;
        }
        public static bool SmazatZamestnance(int idZamestnanece)
        {
            // Stays false unless the commit is reached, so a false result means nothing was
            // deleted.
            bool smazano = false;

            // The dependent tables are emptied first and Zamestnanec last, so no child rows still
            // point at the employee when it is removed. The statements run as one batch in one
            // transaction: a failing statement leaves it uncommitted, and closing the connection
            // rolls back the deletes that finished before it.
            var sqlStr = "DELETE Zaskoleni WHERE idZam = " + idZamestnanece.ToString() + 
                        " DELETE CheckListZam WHERE idZam = " + idZamestnanece.ToString() +
                        " DELETE CheckListStanice WHERE idZam = " + idZamestnanece.ToString() +
                        " DELETE Hodnoceni WHERE idZam = " + idZamestnanece.ToString() +
                        " DELETE Matice_Kompetence WHERE idZam = " + idZamestnanece.ToString() +
                        " DELETE Zamestnanec WHERE id = " + idZamestnanece.ToString();

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();
                    SqlTransaction transakce = connection.BeginTransaction();
                    // The command must be given the transaction explicitly, since a command on a
                    // connection with an open transaction fails without it.
                    SqlCommand command = new SqlCommand(sqlStr, connection, transakce);
                    command.ExecuteNonQuery();
                    // The commit follows the whole batch, and smazano becomes true only after it
                    // succeeds.
                    transakce.Commit();
                    command.Dispose();
                    smazano = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally { connection.Close(); }
            }
            return smazano;
        }
    }
}
