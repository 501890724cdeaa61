/*
 * Holds one employee as a bindable object and provides the SQL Server reads and writes for the
 * Zamestnanec table. Each property setter ignores an unchanged value and otherwise raises a change
 * notification; jmeno and prijmeni also notify zobrazeneJmeno, which is computed from them. The
 * static methods open their own connections, map result columns by position and report errors in a
 * MessageBox instead of throwing, returning a default or a partial result. VlozitZamestnance adds
 * the Zaskoleni row through VlozitZaskoleniZamestnance and, if that fails, deletes the new row
 * through SmazatZamestnance. UkoncitZamestnance keeps the row but clears aktivni, which SelectZam
 * and SelectZamUseku filter on.
 */
using KompetencniMatice.ViewModels;
using Support;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows;

namespace KompetencniMatice.Models
{
    public class Zamestnanec : ViewModelBase
    {
        private int _id;
        /// <summary>
        /// Unlike the properties below, this and the next two raise no change notification when
        /// set.
        /// </summary>
        public int idUseku { get; set; }
        /// <summary>
        /// Set to 0 by the loaders when the column is NULL.
        /// </summary>
        public int idZapujcenehoUseku { get; set; }
        /// <summary>
        /// Filled only by SelectZam and SelectFiltrovaniZamestnanci, and only for rows with an
        /// idZapujcenehoUseku.
        /// </summary>
        public string komentar { get; set; }
        public int id
        {
            get { return _id; }
            set
            {
                // Equal values return early, so assigning the same value again raises no event.
                // Every setter below follows the same rule.
                if (_id == value)
                    return;

                _id = value;
                OnPropertyChanged("id");
            }
        }

        private string _osCislo;
        public string osCislo
        {
            get { return _osCislo; }
            set
            {
                if (_osCislo == value)
                    return;

                _osCislo = value;
                OnPropertyChanged("osCislo");
            }
        }

        private string _jmeno;
        public string jmeno
        {
            get { return _jmeno; }
            set
            {
                if (_jmeno == value)
                    return;

                _jmeno = value;
                OnPropertyChanged("jmeno");
                // zobrazeneJmeno has no field of its own, so bindings to it are refreshed only
                // through this extra notification.
                OnPropertyChanged("zobrazeneJmeno");
            }
        }


        private string _prijmeni;
        public string prijmeni
        {
            get { return _prijmeni; }
            set
            {
                if (_prijmeni == value)
                    return;

                _prijmeni = value;
                OnPropertyChanged("prijmeni");
                OnPropertyChanged("zobrazeneJmeno");
            }
        }


        private string _stredisko;
        public string stredisko
        {
            get { return _stredisko; }
            set
            {
                if (_stredisko == value)
                    return;

                _stredisko = value;
                OnPropertyChanged("stredisko");
            }
        }

        private DateTime _datumNastupu;
        public DateTime datumNastupu
        {
            get { return _datumNastupu; }
            set
            {
                if (_datumNastupu == value)
                    return;

                _datumNastupu = value;
                OnPropertyChanged("datumNastupu");
            }
        }

        private string _kategorie;
        public string kategorie
        {
            get { return _kategorie; }
            set
            {
                if (_kategorie == value)
                    return;

                _kategorie = value;
                OnPropertyChanged("kategorie");
            }
        }

        private string _smenovyModel;
        public string smenovyModel
        {
            get { return _smenovyModel; }
            set
            {
                if (_smenovyModel == value)
                    return;

                _smenovyModel = value;
                OnPropertyChanged("smenovyModel");
            }
        }

        private string _pozice;
        public string pozice
        {
            get { return _pozice; }
            set
            {
                if (_pozice == value)
                    return;

                _pozice = value;
                OnPropertyChanged("pozice");
            }
        }

        private string _pohlavi;
        public string pohlavi
        {
            get { return _pohlavi; }
            set
            {
                if (_pohlavi == value)
                    return;

                _pohlavi = value;
                OnPropertyChanged("pohlavi");
            }
        }

        /// <summary>
        /// Surname comes first: prijmeni "Novák" and jmeno "Jan" give "Novák Jan". A null part
        /// becomes empty, which leaves a leading or trailing space. The setter ignores the value
        /// and only raises the notification.
        /// </summary>
        public string zobrazeneJmeno
        {
            get { return prijmeni + " " + jmeno; }
            set
            {
                OnPropertyChanged("zobrazeneJmeno");
            }
        }

        private bool _ukoncen;
        public bool ukoncen
        {
            get { return _ukoncen; }
            set
            {
                if (_ukoncen == value)
                    return;

                _ukoncen = value;
                OnPropertyChanged("ukoncen");
            }
        }

        private bool _nabidnut;
        /// <summary>
        /// Indukuje zda je zaměstnanec v nějaké inzeraci, nebo nabídce.
        /// </summary>
        public bool nabidnut
        {
            get { return _nabidnut; }
            set
            {
                if (_nabidnut == value)
                    return;

                _nabidnut = value;
                OnPropertyChanged("nabidnut");
            }
        }

        private OblastVyroby _zobrazenaOblastVyroby;
        public OblastVyroby zobrazenaOblastVyroby
        {
            get { return _zobrazenaOblastVyroby; }
            set
            {
                if (_zobrazenaOblastVyroby == value)
                    return;

                _zobrazenaOblastVyroby = value;
                OnPropertyChanged("zobrazenaOblastVyroby");
            }
        }

        private string _poznamka;

        public string poznamka
        {
            get { return _poznamka; }
            set
            {
                if (_poznamka == value)
                    return;

                _poznamka = value;
                OnPropertyChanged("poznamka");
            }
        }

        private bool _aktivni;

        /// <summary>
        /// Set to true by SelectZam, SelectZamUseku and SelectFiltrovaniZamestnanci. HledejZam
        /// leaves it false.
        /// </summary>
        public bool aktivni
        {
            get { return _aktivni; }
            set
            {
                if (_aktivni == value)
                    return;

                _aktivni = value;
                OnPropertyChanged("aktivni");
            }
        }


        /// <summary>
        /// Lists active employees whose idUseku or idZapujcenehoUseku equals the argument, sorted
        /// by surname. Each row carries the count of the employee's Inzerat_Inzerat rows with
        /// ukonceno = 0 and the nazev of the Usek in idZapujcenehoUseku. Each employee appears
        /// once: every matched b.idZam equals a.id, and without a match it is NULL, so COUNT gives
        /// 0.
        /// </summary>
        public static ObservableCollection<Zamestnanec> SelectZam(int idUseku)
        {
            ObservableCollection<Zamestnanec> listZam = new ObservableCollection<Zamestnanec>();
            string sqlStr = "SELECT a.id, a.osCislo, a.jmeno, a.prijmeni, a.stredisko, a.datumNastupu, a.pohlavi, " +
                "a.smenovyModel, a.pozice, a.kategorie, a.idUseku, a.idZapujcenehoUseku, COUNT(b.idZam), c.nazev " +
                "FROM Zamestnanec AS a " +
                "LEFT JOIN Inzerat_Inzerat as b on (b.idZam = a.id and b.ukonceno = 0) " +
                "LEFT JOIN Usek as c on c.id = a.idZapujcenehoUseku " +
                "WHERE (a.idUseku = " + idUseku + " OR a.idZapujcenehoUseku = " + idUseku + ") AND aktivni = 1 " +
                "GROUP BY a.id, a.osCislo, a.jmeno, a.prijmeni, a.stredisko, a.datumNastupu, a.pohlavi, a.smenovyModel, " +
                "a.pozice, a.kategorie, a.idUseku, a.idZapujcenehoUseku, b.idZam, c.nazev " +
                "ORDER BY prijmeni";
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand command = new SqlCommand(sqlStr, conn);
                    SqlDataReader sqlDt = command.ExecuteReader();
                    while (sqlDt.Read())
                    {
                        Zamestnanec zam = new Zamestnanec();

                        zam.id = sqlDt.GetInt32(0);
                        zam.osCislo = sqlDt.GetValue(1).ToString();
                        zam.jmeno = sqlDt.GetValue(2).ToString();
                        zam.prijmeni = sqlDt.GetValue(3).ToString();
                        zam.stredisko = sqlDt.GetValue(4).ToString();
                        // GetDateTime throws on a NULL start date. That ends the whole load with
                        // the message box, and only the employees read before it are returned.
                        zam.datumNastupu = sqlDt.GetDateTime(5);
                        zam.pohlavi = sqlDt.GetValue(6).ToString();
                        zam.smenovyModel = sqlDt.GetValue(7).ToString();
                        zam.pozice = sqlDt.GetValue(8).ToString();
                        zam.kategorie = sqlDt.GetValue(9).ToString();
                        zam.idUseku = sqlDt.GetInt32(10);
                        // An employee with idZapujcenehoUseku gets the komentar and keeps nabidnut
                        // false, whatever the count. Only the others are flagged: with no
                        // idZapujcenehoUseku and 2 open rows, column 12 is 2 and nabidnut becomes
                        // true.
                        if (sqlDt.GetValue(11) != DBNull.Value)
                        {
                            zam.idZapujcenehoUseku = sqlDt.GetInt32(11);
                            // Column 13 comes from the LEFT JOIN on Usek through
                            // idZapujcenehoUseku.
                            zam.komentar = "Zapůjčen na úsek " + sqlDt.GetValue(13).ToString();
                        }
                        else
                        {
                            zam.idZapujcenehoUseku = 0;
                            if(sqlDt.GetInt32(12) > 0)
                            {
                                zam.nabidnut = true;
                            }
                        }
                        zam.aktivni = true;

                        listZam.Add(zam);
                    }

                    command.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return listZam;
        }
        /// <summary>
        /// Returns active employees whose idUseku equals the argument, sorted by surname. Rows that
        /// match only by idZapujcenehoUseku are left out. No count or komentar is read. The column
        /// order differs from SelectZam: kategorie is at 6 and idZapujcenehoUseku at 7.
        /// </summary>
        public static ObservableCollection<Zamestnanec> SelectZamUseku(int idUseku)
        {
            ObservableCollection<Zamestnanec> listZam = new ObservableCollection<Zamestnanec>();
            string sqlStr = "SELECT id, osCislo, jmeno, prijmeni, stredisko, datumNastupu, kategorie, " +
                "idZapujcenehoUseku, smenovyModel, pozice, pohlavi, idUseku FROM Zamestnanec " +
                "WHERE (idUseku = " + idUseku + ") AND aktivni = 1 " +
                "ORDER BY prijmeni";
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand command = new SqlCommand(sqlStr, conn);
                    SqlDataReader sqlDt = command.ExecuteReader();
                    while (sqlDt.Read())
                    {
                        Zamestnanec zam = new Zamestnanec();

                        zam.id = sqlDt.GetInt32(0);
                        zam.osCislo = sqlDt.GetValue(1).ToString();
                        zam.jmeno = sqlDt.GetValue(2).ToString();
                        zam.prijmeni = sqlDt.GetValue(3).ToString();
                        zam.stredisko = sqlDt.GetValue(4).ToString();
                        zam.datumNastupu = sqlDt.GetDateTime(5);
                        zam.kategorie = sqlDt.GetValue(6).ToString();
                        if (sqlDt.GetValue(7) != DBNull.Value)
                        {
                            zam.idZapujcenehoUseku = sqlDt.GetInt32(7);
                        }
                        else
                            zam.idZapujcenehoUseku = 0;
                        zam.smenovyModel = sqlDt.GetValue(8).ToString();
                        zam.pozice = sqlDt.GetValue(9).ToString();
                        zam.pohlavi = sqlDt.GetValue(10).ToString();
                        zam.idUseku = sqlDt.GetInt32(11);
                        zam.aktivni = true;

                        listZam.Add(zam);
                    }

                    command.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return listZam;
        }
        /// <summary>
        /// Runs the caller's SQL text as given. The result needs at least nine columns in this
        /// order: int id, osCislo, jmeno, prijmeni, stredisko, smenovyModel, pozice, pohlavi, int
        /// idUseku. datumNastupu, kategorie, idZapujcenehoUseku and aktivni are not read, so they
        /// keep their defaults.
        /// </summary>
        public static ObservableCollection<Zamestnanec> HledejZam(string sqlStr)
        {
            ObservableCollection<Zamestnanec> listZam = new ObservableCollection<Zamestnanec>();

            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand command = new SqlCommand(sqlStr, conn);
                    SqlDataReader sqlDt = command.ExecuteReader();
                    while (sqlDt.Read())
                    {
                        Zamestnanec zam = new Zamestnanec();

                        zam.id = sqlDt.GetInt32(0);
                        zam.osCislo = sqlDt.GetValue(1).ToString();
                        zam.jmeno = sqlDt.GetValue(2).ToString();
                        zam.prijmeni = sqlDt.GetValue(3).ToString();
                        zam.stredisko = sqlDt.GetValue(4).ToString();
                        zam.smenovyModel = sqlDt.GetValue(5).ToString();
                        zam.pozice = sqlDt.GetValue(6).ToString();
                        zam.pohlavi = sqlDt.GetValue(7).ToString();
                        // A NULL or non-integer value at position 0 or 8 throws. That ends the
                        // load, and the rows read so far are returned.
                        zam.idUseku = sqlDt.GetInt32(8);

                        listZam.Add(zam);
                    }

                    command.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return listZam;
        }

        /// <summary>
        /// OsCislo a Datum nastupu jsou ID zamestnance pro daný změnek
        /// </summary>
        public static Boolean CheckZalozeni(string osCislo, DateTime nastup)
        {
            // True when at least one row has this osCislo and start date. osCislo is passed as a
            // parameter, with null sent as DBNull. The date goes in as a text literal with month
            // first, then day and year, so how the server reads it depends on its date format
            // setting. The time of day is dropped, and any error gives false.
            Boolean isZalozen = false;
            string sqlStr = "SELECT COUNT(id) FROM Zamestnanec WHERE osCislo = @osCislo" +
                " AND datumNastupu = '" + nastup.ToString("MM-dd-yyyy") + "'";
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand command = new SqlCommand(sqlStr, conn);
                    command.Parameters.AddWithValue("@osCislo", (object)osCislo ?? DBNull.Value);
                    SqlDataReader sqlDt = command.ExecuteReader();
                    while (sqlDt.Read())
                    {
                        // COUNT always returns exactly one row, so this check runs once.
                        if (sqlDt.GetInt32(0) > 0)
                        {
                            isZalozen = true;
                        }
                    }

                    command.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return isZalozen;
        }

        public static int PocetZapujcenychZam(int idUseku)
        {
            // Pokud je vráceno celkové číslo až na místě 0
            int pocet = 0;
            // Counts every row with this idZapujcenehoUseku, inactive employees included, because
            // there is no aktivni filter. The count query returns a single row, and 0 remains when
            // the query fails.
            string sqlStr = "SELECT COUNT(id) FROM Zamestnanec WHERE idZapujcenehoUseku = " + idUseku.ToString();
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand command = new SqlCommand(sqlStr, conn);
                    SqlDataReader sqlDt = command.ExecuteReader();
                    while (sqlDt.Read())
                    {
                        pocet = sqlDt.GetInt32(0);
                    }

                    command.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return pocet;
        }
        /// <summary>
        /// Runs caller-built SQL and maps it like SelectZam, so it must return the same fourteen
        /// columns in the same order. That means int id at 0, a non-null date at 5, int idUseku at
        /// 10, a nullable int at 11, an int count at 12 and a Usek name at 13. Every employee
        /// returned is marked aktivni, whatever the SQL selected.
        /// </summary>
        public static ObservableCollection<Zamestnanec> SelectFiltrovaniZamestnanci(string sqlStr)
        {
            ObservableCollection<Zamestnanec> listZam = new ObservableCollection<Zamestnanec>();

            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand command = new SqlCommand(sqlStr, conn);
                    SqlDataReader sqlDt = command.ExecuteReader();
                    while (sqlDt.Read())
                    {
                        Zamestnanec zam = new Zamestnanec();
                        zam.id = sqlDt.GetInt32(0);
                        zam.osCislo = sqlDt.GetValue(1).ToString();
                        zam.jmeno = sqlDt.GetValue(2).ToString();
                        zam.prijmeni = sqlDt.GetValue(3).ToString();
                        zam.stredisko = sqlDt.GetValue(4).ToString();
                        zam.datumNastupu = sqlDt.GetDateTime(5);
                        zam.pohlavi = sqlDt.GetValue(6).ToString();
                        zam.smenovyModel = sqlDt.GetValue(7).ToString();
                        zam.pozice = sqlDt.GetValue(8).ToString();
                        zam.kategorie = sqlDt.GetValue(9).ToString();
                        zam.idUseku = sqlDt.GetInt32(10);
                        if (sqlDt.GetValue(11) != DBNull.Value)
                        {
                            zam.idZapujcenehoUseku = sqlDt.GetInt32(11);
                            zam.komentar = "Zapůjčen na úsek " + sqlDt.GetValue(13).ToString();
                        }
                        else
                        {
                            zam.idZapujcenehoUseku = 0;
                            // Same rule as SelectZam: only rows without idZapujcenehoUseku can be
                            // flagged by the count.
                            if (sqlDt.GetInt32(12) > 0)
                            {
                                zam.nabidnut = true;
                            }
                        }
                        zam.aktivni = true;
                        listZam.Add(zam);
                    }

                    command.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return listZam;
        }
        /// <summary>
        /// Returns the new id, or 0 when the insert failed or the Zaskoleni row could not be added.
        /// The Usek comes from Properties.Settings.Default.idUseku, not from zamestnanec.idUseku,
        /// and the row is always stored as active.
        /// </summary>
        public static int VlozitZamestnance(Zamestnanec zamestnanec)
        {
            string sqlStr = "INSERT INTO Zamestnanec (osCislo, jmeno, prijmeni, stredisko, " +
                "datumNastupu, ulozil, casUlozeni, idUseku, aktivni, kategorie, pohlavi, smenovyModel, pozice) " +
                "VALUES (@osCislo, @jmeno, @prijmeni, @stredisko, @datumNastupu, @ulozil, @casUlozeni, " +
                "@idUseku, @aktivni, @kategorie, @pohlavi, @smenovyModel, @pozice) SELECT SCOPE_IDENTITY();";
            int vracene_id = 0;
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand command = new SqlCommand(sqlStr, conn);

                    command.Parameters.AddWithValue("@osCislo", zamestnanec.osCislo);
                    command.Parameters.AddWithValue("@jmeno", zamestnanec.jmeno);
                    command.Parameters.AddWithValue("@prijmeni", zamestnanec.prijmeni);
                    command.Parameters.AddWithValue("@stredisko", zamestnanec.stredisko);
                    command.Parameters.AddWithValue("@datumNastupu", zamestnanec.datumNastupu);
                    command.Parameters.AddWithValue("@ulozil", "usr0001");
                    command.Parameters.AddWithValue("@casUlozeni", DateTime.Now);
                    command.Parameters.AddWithValue("@idUseku", Properties.Settings.Default.idUseku);
                    command.Parameters.AddWithValue("@aktivni", true);
                    // kategorie is the only field sent as NULL when missing; the other parameters
                    // take the object's values as they are.
                    if (zamestnanec.kategorie != null)
                        command.Parameters.AddWithValue("@kategorie", zamestnanec.kategorie);
                    else
                        command.Parameters.AddWithValue("@kategorie", DBNull.Value);
                    command.Parameters.AddWithValue("@pohlavi", zamestnanec.pohlavi);
                    command.Parameters.AddWithValue("@smenovyModel", zamestnanec.smenovyModel);
                    command.Parameters.AddWithValue("@pozice", zamestnanec.pozice);

                    // The SELECT SCOPE_IDENTITY() at the end of the batch returns the identity
                    // created by this INSERT. ExecuteScalar delivers it as a decimal, which is why
                    // Convert.ToInt32 is needed.
                    vracene_id = Convert.ToInt32(command.ExecuteScalar());

                    command.Dispose();
                    // The id has to be on the object before the call below, because the Zaskoleni
                    // row is keyed on it.
                    zamestnanec.id = vracene_id;
                    // Without its training row the employee is removed again and 0 is returned.
                    if (!VlozitZaskoleniZamestnance(zamestnanec))
                    {
                        // The result of the delete is not checked, so 0 is returned even if the
                        // delete also failed. Each helper shows its own message box, so one
                        // failure can produce several boxes.
                        SmazatZamestnance(vracene_id);
                        vracene_id = 0;
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
                return vracene_id;
            }
        }

        /// <summary>
        /// Inserts the employee's Zaskoleni row with both id and idZam set to the employee id,
        /// uzavreno false, and a term 31 days after datumNastupu. For example, a start on the 1st
        /// of a 31-day month gives the 1st of the next month. Returns false only when an exception
        /// was caught.
        /// </summary>
        public static bool VlozitZaskoleniZamestnance(Zamestnanec zamestnanec)
        {
            bool vlozeno = true;
            string sqlStr = "INSERT INTO Zaskoleni (id, idZam, uzavreno, terminZaskoleni) " +
                "VALUES (@id, @idZam, @uzavreno, @terminZaskoleni) SELECT SCOPE_IDENTITY();";

            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand command = new SqlCommand(sqlStr, conn);

                    command.Parameters.AddWithValue("@id", zamestnanec.id);
                    command.Parameters.AddWithValue("@idZam", zamestnanec.id);
                    command.Parameters.AddWithValue("@uzavreno", false);
                    command.Parameters.AddWithValue("@terminZaskoleni", zamestnanec.datumNastupu.AddDays(31));
                    command.ExecuteNonQuery();

                    command.Dispose();
                }
                catch (Exception ex)
                {
                    vlozeno = false;
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return vlozeno;
        }

        /// <summary>
        /// Overwrites the listed fields of the row with zamestnanec.id and stamps the save time.
        /// idUseku, idZapujcenehoUseku and aktivni are left as they are. True means no exception
        /// occurred; the number of updated rows is not read, so an id that matches no row also
        /// gives true.
        /// </summary>
        public static bool EditaceZamestnanece(Zamestnanec zamestnanec)
        {
            bool isEdited = true;
            string sqlStr = "UPDATE Zamestnanec SET osCislo=@osCislo, jmeno=@jmeno, prijmeni=@prijmeni, stredisko=@stredisko, " +
                "datumNastupu=@datumNastupu, ulozil=@ulozil, casUlozeni=@casUlozeni, kategorie=@kategorie, pohlavi=@pohlavi, " +
                "smenovyModel=@smenovyModel, pozice=@pozice WHERE id = " + zamestnanec.id;

            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand command = new SqlCommand(sqlStr, conn);

                    command.Parameters.AddWithValue("@osCislo", zamestnanec.osCislo);
                    command.Parameters.AddWithValue("@jmeno", zamestnanec.jmeno);
                    command.Parameters.AddWithValue("@prijmeni", zamestnanec.prijmeni);
                    command.Parameters.AddWithValue("@stredisko", zamestnanec.stredisko);
                    command.Parameters.AddWithValue("@datumNastupu", zamestnanec.datumNastupu);
                    command.Parameters.AddWithValue("@ulozil", "usr0001");
                    command.Parameters.AddWithValue("@casUlozeni", DateTime.Now);
                    if (zamestnanec.kategorie != null)
                        command.Parameters.AddWithValue("@kategorie", zamestnanec.kategorie);
                    else
                        command.Parameters.AddWithValue("@kategorie", DBNull.Value);
                    command.Parameters.AddWithValue("@pohlavi", zamestnanec.pohlavi);
                    command.Parameters.AddWithValue("@smenovyModel", zamestnanec.smenovyModel);
                    command.Parameters.AddWithValue("@pozice", zamestnanec.pozice);

                    command.ExecuteNonQuery();

                    command.Dispose();
                }
                catch (Exception ex)
                {
                    isEdited = false;
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
                return isEdited;
            }
        }

        /// <summary>
        /// Clears aktivni and stores today's date, without time, as datumUkonceni. The row and its
        /// related rows stay, but SelectZam and SelectZamUseku no longer list it, while
        /// PocetZapujcenychZam still counts it.
        /// </summary>
        public static bool UkoncitZamestnance(Zamestnanec zamestnanec)
        {
            bool isEdited = true;
            string sqlStr = "UPDATE Zamestnanec SET aktivni=@aktivni, datumUkonceni=@datumUkonceni WHERE id = " + zamestnanec.id;

            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand command = new SqlCommand(sqlStr, conn);

                    command.Parameters.AddWithValue("@aktivni", false);
                    command.Parameters.AddWithValue("@datumUkonceni", DateTime.Now.Date);

                    command.ExecuteNonQuery();

                    command.Dispose();
                }
                catch (Exception ex)
                {
                    isEdited = false;
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
                return isEdited;
            }
        }

        /// <summary>
        /// Deletes the employee's Zaskoleni, CheckListZam, CheckListStanice, Hodnoceni and
        /// Matice_Kompetence rows first, then the Zamestnanec row itself, all in one batch. Returns
        /// true only after the commit. Any error shows the message and returns false.
        /// </summary>
        public static Boolean SmazatZamestnance(int idZamestnanece)
        {
            Boolean isRemove = false;
            string sqlStr = "DELETE Zaskoleni WHERE idZam = " + idZamestnanece + " " +
                "DELETE CheckListZam WHERE idZam = " + idZamestnanece + " " +
                "DELETE CheckListStanice WHERE idZam = " + idZamestnanece + " " +
                "DELETE Hodnoceni WHERE idZam = " + idZamestnanece + " " +
                "DELETE Matice_Kompetence WHERE idZam = " + idZamestnanece + " " +
                "DELETE Zamestnanec WHERE id = " + idZamestnanece;
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    // One transaction: if a delete fails, it is not committed and closing the connection
                    // rolls back the deletes before it.
                    SqlTransaction transakce = conn.BeginTransaction();
                    SqlCommand command = new SqlCommand(sqlStr, conn, transakce);
                    command.ExecuteNonQuery();
                    // Commit is reached only when ExecuteNonQuery finished without an exception,
                    // and isRemove is set only after the commit.
                    transakce.Commit();
                    command.Dispose();
                    isRemove = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return isRemove;
        }
    }
}
