/*
 * An Inzerat holds one notice that ties together an employee, the contact person who posted it
 * and, once someone answers, the contact person who responded, along with dates, times, a type and
 * a status. Its setters raise PropertyChanged through ViewModelBase, so bound WPF views refresh
 * when a value changes. The static methods read and write the Inzerat_Inzerat table, and each call
 * opens its own SqlConnection from ConnectionString.connectionString. The two list readers map one
 * wide joined row onto an Inzerat with nested Zamestnanec and KontaktniOsoba objects, then
 * recompute an expired status in memory. Every method catches exceptions, shows the message in a
 * MessageBox, and returns what it has so far or its default.
 */
using KompetencniMatice.ViewModels;
using Support;
using System;
using System.Data.SqlClient;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace KompetencniMatice.Models
{
    /// <summary>
    /// The code below uses typ 1 to mean that pohlavi, smenovyModel and pozice come from the
    /// attached employee; other typ values read them from the notice's own columns. For status, the
    /// insert methods write 1 and the respond methods write 2. The readers set 3 in memory when the
    /// reaction window has passed, and that value reaches the database only if an Upravit method
    /// later saves the same object.
    /// </summary>
    public class Inzerat : ViewModelBase
    {
        /// <summary>
        /// These auto-properties raise no PropertyChanged, so a view bound to them will not see
        /// later changes. id is the key that the update, respond and delete methods put in their
        /// WHERE clauses.
        /// </summary>
        public int id { get; set; }
        public int idZam { get; set; }
        public int idZadavajiciho { get; set; }
        public int idReagujiciho { get; set; }
        public int typ { get; set; }
        /// <summary>
        /// The respond methods fill this from the responder's uzivatel; the list readers read it
        /// back from column 46.
        /// </summary>
        public string ntReagujiciho { get; set; }

        /// <summary>
        /// Only the insert methods write this value; both update statements leave the stored
        /// creation date as it is.
        /// </summary>
        private DateTime _datumVytvoreni;
        public DateTime datumVytvoreni
        {
            get { return _datumVytvoreni; }
            set
            {
                // Returning early when the value is unchanged keeps repeated assignments from
                // raising PropertyChanged again. The same guard appears in every notifying
                // property below.
                if (_datumVytvoreni == value)
                    return;

                _datumVytvoreni = value;
                // The string passed here must match the property name exactly, or bindings to it
                // will not refresh.
                OnPropertyChanged("datumVytvoreni");
            }
        }

        private DateTime _datumOd;
        /// <summary>
        /// The list readers compare this date with a threshold derived from dobaReakce to decide
        /// whether an open notice has expired.
        /// </summary>
        public DateTime datumOd
        {
            get { return _datumOd; }
            set
            {
                if (_datumOd == value)
                    return;

                _datumOd = value;
                OnPropertyChanged("datumOd");
            }
        }

        private DateTime _datumDo;
        public DateTime datumDo
        {
            get { return _datumDo; }
            set
            {
                if (_datumDo == value)
                    return;

                _datumDo = value;
                OnPropertyChanged("datumDo");
            }
        }

        /// <summary>
        /// Times are kept as text. The readers fill them with GetValue().ToString(), so a NULL
        /// column becomes an empty string rather than null.
        /// </summary>
        private string _casOd;
        public string casOd
        {
            get { return _casOd; }
            set
            {
                if (_casOd == value)
                    return;

                _casOd = value;
                OnPropertyChanged("casOd");
            }
        }

        private string _casDo;
        public string casDo
        {
            get { return _casDo; }
            set
            {
                if (_casDo == value)
                    return;

                _casDo = value;
                OnPropertyChanged("casDo");
            }
        }

        private Zamestnanec _zamestnanec;
        /// <summary>
        /// This stays null when the LEFT JOIN finds no employee, for example on a request that
        /// nobody has answered yet. The insert and update methods for offers read its id, so they
        /// need it set.
        /// </summary>
        public Zamestnanec zamestnanec
        {
            get { return _zamestnanec; }
            set
            {
                if (_zamestnanec == value)
                    return;
                _zamestnanec = value;
                OnPropertyChanged("zamestnanec");
            }
        }

        private string _duvod;
        public string duvod
        {
            get { return _duvod; }
            set
            {
                if (_duvod == value)
                    return;
                _duvod = value;
                OnPropertyChanged("duvod");
            }
        }

        private string _pohlavi;
        /// <summary>
        /// For typ 1 the readers copy this from zamestnanec; otherwise it comes from the notice
        /// row. The same applies to smenovyModel and pozice.
        /// </summary>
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

        private int _status;
        /// <summary>
        /// The guard means that assigning 3 over an existing 3 raises no notification.
        /// </summary>
        public int status
        {
            get { return _status; }
            set
            {
                if (_status == value)
                    return;
                _status = value;
                OnPropertyChanged("status");
            }
        }

        private int _idZapujcenehoUseku;
        /// <summary>
        /// Only SelectHistorieInzeratuZam fills this property and nazevZapujcenehoUseku; the list
        /// readers leave them at their defaults.
        /// </summary>
        public int idZapujcenehoUseku
        {
            get { return _idZapujcenehoUseku; }
            set
            {
                if (_idZapujcenehoUseku == value)
                    return;
                _idZapujcenehoUseku = value;
                OnPropertyChanged("idZapujcenehoUseku");
            }
        }

        private string _nazevZapujcenehoUseku;
        public string nazevZapujcenehoUseku
        {
            get { return _nazevZapujcenehoUseku; }
            set
            {
                if (_nazevZapujcenehoUseku == value)
                    return;
                _nazevZapujcenehoUseku = value;
                OnPropertyChanged("nazevZapujcenehoUseku");
            }
        }

        private int _dobaReakce;
        /// <summary>
        /// This is a number of days. The readers add it to the current moment to get the cut-off
        /// date for expiry.
        /// </summary>
        public int dobaReakce
        {
            get { return _dobaReakce; }
            set
            {
                if (_dobaReakce == value)
                    return;
                _dobaReakce = value;
                OnPropertyChanged("dobaReakce");
            }
        }

        private KontaktniOsoba _zadavajici;
        /// <summary>
        /// The list readers always create this object, because the poster is joined with an inner
        /// JOIN.
        /// </summary>
        public KontaktniOsoba zadavajici
        {
            get { return _zadavajici; }
            set
            {
                if (_zadavajici == value)
                    return;
                _zadavajici = value;
                OnPropertyChanged("zadavajici");
            }
        }

        private KontaktniOsoba _reagujici;
        /// <summary>
        /// This stays null in the list readers when column 30 (the responder id) is NULL, meaning
        /// nobody has responded.
        /// </summary>
        public KontaktniOsoba reagujici
        {
            get { return _reagujici; }
            set
            {
                if (_reagujici == value)
                    return;
                _reagujici = value;
                OnPropertyChanged("reagujici");
            }
        }

        #region static
        //============================Funkce
        public static ObservableCollection<Inzerat> SelectInzeraty()
        {
            // Loads every notice whose ukonceno is 0. It returns an empty collection when there
            // are none, or a partial one if reading fails partway through.
            ObservableCollection<Inzerat> list = new ObservableCollection<Inzerat>();


            // The ordinals used below depend on this exact column order: 0–6 notice, 7–14
            // employee, 15–29 poster, 30–44 responder, then 45 typ, 46 ntReagujiciho, 47 status,
            // 48 poster's idUseku, 49–51 the notice's own attributes, 52 employee's idUseku and 53
            // dobaReakce. Inserting a column shifts every later index. Because the poster uses an
            // inner JOIN, a notice without a matching poster row is left out entirely.
            string sqlStr = "SELECT a.id, a.datumVytvoreni, a.datumOd, a.datumDo, a.casOd, a.casDo, a.duvod, " +//podaci o inzeratu
                            "b.id, b.jmeno, b.prijmeni, b.osCislo, b.pohlavi, b.stredisko, b.smenovyModel, b.pozice, " +//podaci ZAMESTNANCE, na ktereho je inzerat vydan
                            "c.id, c.jmeno, c.stredisko, c.oddeleni, c.usek, c.klapka, c.mobil, c.email, c.pozice, c.smenovyModel, c.zavod, c.hala, c.vchod, c.mistoVyzvednuti, c.uzivatel, " +//data KONTATKNI OSOBY - hlasici se clovek
                            "d.id, d.jmeno, d.stredisko, d.oddeleni, d.usek, d.klapka, d.mobil, d.email, d.pozice, d.smenovyModel, d.zavod, d.hala, d.vchod, d.mistoVyzvednuti, d.uzivatel, " +//data OSOBY, KTERA REAGUJE NA PONUKU
                            "a.typ, a.ntReagujiciho, a.status, c.idUseku, a.smenovyModel, a.pohlavi, a.pozice, b.idUseku, a.dobaReakce " +//zbyle udaje pro UDAJE, pokud je jedna se o PONUKU / POPTAVKU
                            "FROM Inzerat_Inzerat AS a " +
                            "LEFT JOIN Zamestnanec AS b ON b.id = a.idZam " +//vyhleda zamestnance, podle ktereho byl inzerat vytvoren
                            "JOIN Inzerat_KontaktniOsoba AS c ON c.id = a.idZadavajiciho " +//vyhleda osobu, kteta podala inzerat
                            "LEFT JOIN Inzerat_KontaktniOsoba AS d ON d.id = a.idReagujiciho " +//Vyhleda osobu, ka re na inzerat
                            "WHERE a.ukonceno = 0";

            // Disposing the connection at the end of the using block releases it even if the catch
            // block runs.
            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();

                    SqlCommand cmd = new SqlCommand(sqlStr, connection);

                    SqlDataReader dataReader = cmd.ExecuteReader();
                    while (dataReader.Read())
                    {
                        Inzerat item = new Inzerat();
                        // GetInt32 and GetDateTime throw on NULL, so these columns must be
                        // non-null. A NULL sends control to the catch block, and the returned list
                        // then holds only the rows read before that point.
                        item.id = dataReader.GetInt32(0);
                        item.datumVytvoreni = dataReader.GetDateTime(1);
                        item.datumOd = dataReader.GetDateTime(2);
                        item.datumDo = dataReader.GetDateTime(3);
                        // GetValue returns DBNull for NULL, and its ToString gives an empty
                        // string, so text fields never end up null here.
                        item.casOd = dataReader.GetValue(4).ToString();
                        item.casDo = dataReader.GetValue(5).ToString();
                        item.duvod = dataReader.GetValue(6).ToString();
                        // dobaReakce is read from the last column early because the expiry check
                        // at the end of the loop needs it.
                        item.dobaReakce = dataReader.GetInt32(53);


                        // Column 7 is the employee id. DBNull there means the LEFT JOIN matched no
                        // employee, so zamestnanec stays null and columns 8–14 and 52 are not
                        // read.
                        if (dataReader.GetValue(7) != DBNull.Value)
                        {
                            item.zamestnanec = new Zamestnanec();
                            item.zamestnanec.id = dataReader.GetInt32(7);
                            item.zamestnanec.jmeno = dataReader.GetValue(8).ToString();
                            item.zamestnanec.prijmeni = dataReader.GetValue(9).ToString();
                            item.zamestnanec.osCislo = dataReader.GetValue(10).ToString();
                            item.zamestnanec.pohlavi = dataReader.GetValue(11).ToString();
                            item.zamestnanec.stredisko = dataReader.GetValue(12).ToString();
                            item.zamestnanec.smenovyModel = dataReader.GetValue(13).ToString();
                            item.zamestnanec.pozice = dataReader.GetValue(14).ToString();
                            // The employee's usek id sits at column 52, near the end of the select
                            // list, not beside the other employee columns.
                            item.zamestnanec.idUseku = dataReader.GetInt32(52);
                        }


                        // The poster object is created without a null check, because the inner
                        // JOIN guarantees that a poster row exists.
                        item.zadavajici = new KontaktniOsoba();

                        item.zadavajici.id = dataReader.GetInt32(15);
                        item.zadavajici.jmeno = dataReader.GetValue(16).ToString();
                        item.zadavajici.stredisko = dataReader.GetValue(17).ToString();
                        item.zadavajici.oddeleni = dataReader.GetValue(18).ToString();
                        item.zadavajici.usek = dataReader.GetValue(19).ToString();
                        // When an extension exists, it is appended to a fixed prefix string; for
                        // example, an extension of 123 becomes that prefix followed by 123. A NULL
                        // extension is shown as "-".
                        if (dataReader.GetValue(20) != DBNull.Value)
                            item.zadavajici.klapka = "+420(55)555-" + dataReader.GetValue(20).ToString();
                        else item.zadavajici.klapka = "-";
                        item.zadavajici.mobil = dataReader.GetValue(21).ToString();
                        item.zadavajici.email = dataReader.GetValue(22).ToString();
                        item.zadavajici.pozice = dataReader.GetValue(23).ToString();
                        item.zadavajici.smenovyModel = dataReader.GetValue(24).ToString();
                        item.zadavajici.zavod = dataReader.GetValue(25).ToString();
                        item.zadavajici.hala = dataReader.GetValue(26).ToString();
                        item.zadavajici.vchod = dataReader.GetValue(27).ToString();
                        item.zadavajici.mistoVyzvednuti = dataReader.GetValue(28).ToString();
                        item.zadavajici.uzivatel = dataReader.GetValue(29).ToString();


                        // Column 30 is the responder id. When it is DBNull the notice has no
                        // responder, and reagujici stays null.
                        if (dataReader.GetValue(30) != DBNull.Value)
                        {
                            item.reagujici = new KontaktniOsoba();

                            item.reagujici.id = dataReader.GetInt32(30);
                            item.reagujici.jmeno = dataReader.GetValue(31).ToString();
                            item.reagujici.stredisko = dataReader.GetValue(32).ToString();
                            item.reagujici.oddeleni = dataReader.GetValue(33).ToString();
                            item.reagujici.usek = dataReader.GetValue(34).ToString();
                            if (dataReader.GetValue(35) != DBNull.Value)
                                item.reagujici.klapka = "+420(55)555-" + dataReader.GetValue(35).ToString();
                            else item.reagujici.klapka = "-";
                            item.reagujici.mobil = dataReader.GetValue(36).ToString();
                            item.reagujici.email = dataReader.GetValue(37).ToString();
                            item.reagujici.pozice = dataReader.GetValue(38).ToString();
                            item.reagujici.smenovyModel = dataReader.GetValue(39).ToString();
                            item.reagujici.zavod = dataReader.GetValue(40).ToString();
                            item.reagujici.hala = dataReader.GetValue(41).ToString();
                            item.reagujici.vchod = dataReader.GetValue(42).ToString();
                            item.reagujici.mistoVyzvednuti = dataReader.GetValue(43).ToString();
                            item.reagujici.uzivatel = dataReader.GetValue(44).ToString();
                        }

                        // These three columns come after the responder block, so they are read in
                        // the same way whether or not a responder exists.
                        item.typ = dataReader.GetInt32(45);
                        item.ntReagujiciho = dataReader.GetValue(46).ToString();
                        item.status = dataReader.GetInt32(47);

                        // Column 48 is the poster's usek id. ReagovatNaPoptavku later writes this
                        // value as the lent usek.
                        item.zadavajici.idUseku = dataReader.GetInt32(48);

                        // For typ 1 the three attributes are copied from the joined employee, so
                        // such a row needs a non-null zamestnanec. Other types use columns 49–51
                        // of the notice itself.
                        if (item.typ == 1)
                        {
                            item.smenovyModel = item.zamestnanec.smenovyModel;
                            item.pohlavi = item.zamestnanec.pohlavi;
                            item.pozice = item.zamestnanec.pozice;
                        }
                        else
                        {
                            item.smenovyModel = dataReader.GetValue(49).ToString();
                            item.pohlavi = dataReader.GetValue(50).ToString();
                            item.pozice = dataReader.GetValue(51).ToString();
                        }


                        //Kontrola datumu pro vypise neuskecnenych inzeratÚ, pokud je nactene datumOd starsi jak dnesni datum,
                        //inzerat se odendric a nastavi se status = 3(nebyl ukoncen, vyprsel casovy limit)
                        DateTime datumOd = item.datumOd;
                        // The threshold is the current date plus dobaReakce days, cut to midnight
                        // by .Date. For example, at 10:30 on day D with dobaReakce 2, the cut-off
                        // is midnight of D+2: an open notice (status 1) whose datumOd is earlier
                        // becomes status 3, while one starting exactly at midnight of D+2 stays 1.
                        // With dobaReakce 0, the cut-off is midnight today.
                        DateTime mezniDatum = DateTime.Now;
                        mezniDatum = mezniDatum.AddDays(item.dobaReakce);
                        if (datumOd < mezniDatum.Date && item.status == 1)
                        {
                            item.status = 3;
                        }

                        // The status change exists only on this object; nothing here writes it
                        // back to the table.
                        list.Add(item);
                    }

                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    // The error is shown to the user instead of being thrown, so the caller cannot
                    // tell a failure from an empty result except by the missing rows.
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    connection.Close();
                }
            }

            return list;
        }

        //vraci INT pocet otevrenych inzeratu
        public static int PocetOtevrenychInzeratu()
        {
            // Counts the notices whose ukonceno is 0. If the query fails, the result is 0, the
            // same value as when there are no open notices.
            int count = 0;


            string sqlStr = "Select COUNT(id) FROM Inzerat_Inzerat " +
                            "WHERE ukonceno = 0";

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();

                    SqlCommand cmd = new SqlCommand(sqlStr, connection);

                    SqlDataReader dataReader = cmd.ExecuteReader();
                    // COUNT returns exactly one row, so the loop runs once and count takes that
                    // value.
                    while (dataReader.Read())
                    {
                        count = dataReader.GetInt32(0);
                    }

                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    connection.Close();
                }
            }

            return count;
        }
        //pocet zadanych otevrenych inzeratu podle uzivatele
        public static int PocetOtevrenychMychInzeratu(string ntUser)
        {
            // Counts the open notices whose poster's uzivatel equals ntUser, using an inner JOIN
            // to the poster.
            int count = 0;


            string sqlStr = "Select COUNT(a.id) FROM Inzerat_Inzerat AS a " +
                            "JOIN Inzerat_KontaktniOsoba AS b ON b.id = a.idZadavajiciho " +
                            "WHERE a.ukonceno = 0 AND b.uzivatel = @ntUser;";

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();

                    SqlCommand cmd = new SqlCommand(sqlStr, connection);
                    // A null ntUser is replaced with an empty string so the parameter always has a
                    // value. In that case only posters whose uzivatel is empty are counted.
                    cmd.Parameters.AddWithValue("@ntUser", ntUser ?? "");

                    SqlDataReader dataReader = cmd.ExecuteReader();
                    while (dataReader.Read())
                    {
                        count = dataReader.GetInt32(0);
                    }

                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    connection.Close();
                }
            }

            return count;
        }

        public static ObservableCollection<Inzerat> SelectFiltrovaneInzeraty(string sqlStr)
        {
            // Executes the caller's SQL text exactly as given. The mapping below expects the same
            // 54-column layout as the query in SelectInzeraty, so the caller's SELECT must list
            // its columns in that order.
            ObservableCollection<Inzerat> list = new ObservableCollection<Inzerat>();

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();

                    // The command runs without parameters, so the text must be complete as passed
                    // in.
                    SqlCommand cmd = new SqlCommand(sqlStr, connection);

                    SqlDataReader dataReader = cmd.ExecuteReader();
                    while (dataReader.Read())
                    {
                        Inzerat item = new Inzerat();
                        item.id = dataReader.GetInt32(0);
                        item.datumVytvoreni = dataReader.GetDateTime(1);
                        item.datumOd = dataReader.GetDateTime(2);
                        item.datumDo = dataReader.GetDateTime(3);
                        item.casOd = dataReader.GetValue(4).ToString();
                        item.casDo = dataReader.GetValue(5).ToString();
                        item.duvod = dataReader.GetValue(6).ToString();
                        // As in SelectInzeraty, dobaReakce comes from column 53, and a NULL in any
                        // GetInt32 or GetDateTime column ends reading and keeps only the rows read
                        // before it.
                        item.dobaReakce = dataReader.GetInt32(53);


                        // A NULL employee id at column 7 leaves zamestnanec null; a NULL responder
                        // id at column 30 below leaves reagujici null.
                        if (dataReader.GetValue(7) != DBNull.Value)
                        {
                            item.zamestnanec = new Zamestnanec();
                            item.zamestnanec.id = dataReader.GetInt32(7);
                            item.zamestnanec.jmeno = dataReader.GetValue(8).ToString();
                            item.zamestnanec.prijmeni = dataReader.GetValue(9).ToString();
                            item.zamestnanec.osCislo = dataReader.GetValue(10).ToString();
                            item.zamestnanec.pohlavi = dataReader.GetValue(11).ToString();
                            item.zamestnanec.stredisko = dataReader.GetValue(12).ToString();
                            item.zamestnanec.smenovyModel = dataReader.GetValue(13).ToString();
                            item.zamestnanec.pozice = dataReader.GetValue(14).ToString();
                            item.zamestnanec.idUseku = dataReader.GetInt32(52);
                        }


                        // A poster object is always created here, so the caller's query must
                        // supply a non-null poster id at column 15.
                        item.zadavajici = new KontaktniOsoba();

                        item.zadavajici.id = dataReader.GetInt32(15);
                        item.zadavajici.jmeno = dataReader.GetValue(16).ToString();
                        item.zadavajici.stredisko = dataReader.GetValue(17).ToString();
                        item.zadavajici.oddeleni = dataReader.GetValue(18).ToString();
                        item.zadavajici.usek = dataReader.GetValue(19).ToString();
                        if (dataReader.GetValue(20) != DBNull.Value)
                            item.zadavajici.klapka = "+420(55)555-" + dataReader.GetValue(20).ToString();
                        else item.zadavajici.klapka = "-";
                        item.zadavajici.mobil = dataReader.GetValue(21).ToString();
                        item.zadavajici.email = dataReader.GetValue(22).ToString();
                        item.zadavajici.pozice = dataReader.GetValue(23).ToString();
                        item.zadavajici.smenovyModel = dataReader.GetValue(24).ToString();
                        item.zadavajici.zavod = dataReader.GetValue(25).ToString();
                        item.zadavajici.hala = dataReader.GetValue(26).ToString();
                        item.zadavajici.vchod = dataReader.GetValue(27).ToString();
                        item.zadavajici.mistoVyzvednuti = dataReader.GetValue(28).ToString();
                        item.zadavajici.uzivatel = dataReader.GetValue(29).ToString();


                        if (dataReader.GetValue(30) != DBNull.Value)
                        {
                            item.reagujici = new KontaktniOsoba();

                            item.reagujici.id = dataReader.GetInt32(30);
                            item.reagujici.jmeno = dataReader.GetValue(31).ToString();
                            item.reagujici.stredisko = dataReader.GetValue(32).ToString();
                            item.reagujici.oddeleni = dataReader.GetValue(33).ToString();
                            item.reagujici.usek = dataReader.GetValue(34).ToString();
                            if (dataReader.GetValue(35) != DBNull.Value)
                                item.reagujici.klapka = "+420(55)555-" + dataReader.GetValue(35).ToString();
                            else item.reagujici.klapka = "-";
                            item.reagujici.mobil = dataReader.GetValue(36).ToString();
                            item.reagujici.email = dataReader.GetValue(37).ToString();
                            item.reagujici.pozice = dataReader.GetValue(38).ToString();
                            item.reagujici.smenovyModel = dataReader.GetValue(39).ToString();
                            item.reagujici.zavod = dataReader.GetValue(40).ToString();
                            item.reagujici.hala = dataReader.GetValue(41).ToString();
                            item.reagujici.vchod = dataReader.GetValue(42).ToString();
                            item.reagujici.mistoVyzvednuti = dataReader.GetValue(43).ToString();
                            item.reagujici.uzivatel = dataReader.GetValue(44).ToString();
                        }

                        item.typ = dataReader.GetInt32(45);
                        item.ntReagujiciho = dataReader.GetValue(46).ToString();
                        item.status = dataReader.GetInt32(47);

                        // Column 48 fills the poster's usek id, which ReagovatNaPoptavku later
                        // uses as the lent usek.
                        item.zadavajici.idUseku = dataReader.GetInt32(48);

                        // For typ 1 the attributes come from zamestnanec, so the caller's rows of
                        // that type need an employee.
                        if (item.typ == 1)
                        {
                            item.smenovyModel = item.zamestnanec.smenovyModel;
                            item.pohlavi = item.zamestnanec.pohlavi;
                            item.pozice = item.zamestnanec.pozice;
                        }
                        else
                        {
                            item.smenovyModel = dataReader.GetValue(49).ToString();
                            item.pohlavi = dataReader.GetValue(50).ToString();
                            item.pozice = dataReader.GetValue(51).ToString();
                        }


                        

                        //Kontrola datumu pro vypise neuskecnenych inzeratÚ, pokud je nactene datumOd starsi jak dnesni datum,
                        //inzerat se odendric a nastavi se status = 3(nebyl ukoncen, vyprsel casovy limit)
                        DateTime datumOd = item.datumOd;
                        // This uses the same expiry rule as SelectInzeraty: an open notice whose
                        // datumOd is before midnight of today plus dobaReakce days becomes status
                        // 3 in memory.
                        DateTime mezniDatum = DateTime.Now;
                        mezniDatum = mezniDatum.AddDays(item.dobaReakce);
                        if (datumOd < mezniDatum.Date && item.status == 1)
                        {
                            item.status = 3;
                        }
                        // Items are added in the order the caller's query returns them.
                        list.Add(item);
                    }

                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    connection.Close();
                }
            }

            return list;
        }


        public static ObservableCollection<Inzerat> SelectHistorieInzeratuZam(int idZam)
        {
            // Returns every notice for one employee, with no ukonceno filter. Because the
            // responder and the Usek are joined with inner JOINs, only notices that have a
            // responder and a lent usek appear.
            ObservableCollection<Inzerat> list = new ObservableCollection<Inzerat>();


            // This query has its own 16-column layout, so its ordinals differ from those of the
            // two list readers.
            string sqlStr = "SELECT a.id, a.datumVytvoreni, a.datumOd, a.datumDo, a.casOd, a.casDo, a.duvod, " +
                            "a.typ, a.ntReagujiciho, a.idZapujcenehoUseku, b.id, b.jmeno, b.stredisko, " +
                            "b.oddeleni, b.usek, c.nazev " +
                            "FROM Inzerat_Inzerat AS a " +
                            "JOIN Inzerat_KontaktniOsoba AS b ON b.id = a.idReagujiciho " +
                            "JOIN Usek AS c ON c.id = a.idZapujcenehoUseku " +
                            "WHERE idZam = " + idZam;


            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();

                    SqlCommand cmd = new SqlCommand(sqlStr, connection);

                    SqlDataReader dataReader = cmd.ExecuteReader();
                    while (dataReader.Read())
                    {

                        // status, dobaReakce, zamestnanec and zadavajici are not read here. They
                        // keep their defaults, and no expiry check is made.
                        Inzerat item = new Inzerat();
                        item.id = dataReader.GetInt32(0);
                        item.datumVytvoreni = dataReader.GetDateTime(1);
                        item.datumOd = dataReader.GetDateTime(2);
                        item.datumDo = dataReader.GetDateTime(3);
                        item.casOd = dataReader.GetValue(4).ToString();
                        item.casDo = dataReader.GetValue(5).ToString();
                        item.duvod = dataReader.GetValue(6).ToString();
                        item.typ = dataReader.GetInt32(7);
                        item.ntReagujiciho = dataReader.GetValue(8).ToString();
                        // The inner JOIN on Usek guarantees that this column is non-null, so
                        // GetInt32 can read it.
                        item.idZapujcenehoUseku = dataReader.GetInt32(9);
                        // The responder object is always created here, because the inner JOIN
                        // ensures a responder row exists.
                        item.reagujici = new KontaktniOsoba();
                        item.reagujici.id = dataReader.GetInt32(10);
                        item.reagujici.jmeno = dataReader.GetValue(11).ToString();
                        item.reagujici.stredisko = dataReader.GetValue(12).ToString();
                        item.reagujici.oddeleni = dataReader.GetValue(13).ToString();
                        item.reagujici.usek = dataReader.GetValue(14).ToString();
                        item.nazevZapujcenehoUseku = dataReader.GetValue(15).ToString();

                        list.Add(item);
                    }

                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    connection.Close();
                }
            }

            return list;
        }

        //Přidá inzerat 
        public static int VlozitNabidku(Inzerat inzerat)
        {
            // Inserts an offer and returns its new id, or 0 if anything fails. zamestnanec and
            // zadavajici must both be set, because their ids become parameters. pohlavi,
            // smenovyModel and pozice are not stored, since the readers take them from the
            // employee for typ 1.
            int inzeratID = 0;
            string sqlStr = "INSERT INTO Inzerat_Inzerat (datumVytvoreni, datumOd, datumDo, casOd, casDo, duvod, idZam, idZadavajiciho, typ, status, ukonceno, dobaReakce) " +
                            "VALUES (@datumVytvoreni, @datumOd, @datumDo, @casOd, @casDo, @duvod, @idZam, @idZadavajiciho, @typ, @status, @ukonceno, @dobaReakce) " +
                            "SELECT SCOPE_IDENTITY();";

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();

                    SqlCommand cmd = new SqlCommand(sqlStr, connection);
                    cmd.Parameters.AddWithValue("@datumVytvoreni", inzerat.datumVytvoreni);
                    cmd.Parameters.AddWithValue("@datumOd", inzerat.datumOd);
                    cmd.Parameters.AddWithValue("@datumDo", inzerat.datumDo);
                    cmd.Parameters.AddWithValue("@casOd", inzerat.casOd);
                    cmd.Parameters.AddWithValue("@casDo", inzerat.casDo);
                    cmd.Parameters.AddWithValue("@duvod", inzerat.duvod);
                    cmd.Parameters.AddWithValue("@idZam", inzerat.zamestnanec.id);
                    cmd.Parameters.AddWithValue("@idZadavajiciho", inzerat.zadavajici.id);
                    cmd.Parameters.AddWithValue("@typ", inzerat.typ);
                    // A new notice always starts as open (status 1) and not ended (ukonceno 0),
                    // whatever values the passed object holds.
                    cmd.Parameters.AddWithValue("@status", 1);
                    cmd.Parameters.AddWithValue("@ukonceno", 0);
                    cmd.Parameters.AddWithValue("@dobaReakce", inzerat.dobaReakce);

                    // The INSERT returns no rows, so ExecuteScalar yields the value of SELECT
                    // SCOPE_IDENTITY(), the new key. Convert.ToInt32 turns that numeric value into
                    // an int.
                    inzeratID = Convert.ToInt32(cmd.ExecuteScalar());

                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    connection.Close();
                }
            }

            return inzeratID;
        }


        public static bool UpravitNabidku(Inzerat inzerat)
        {
            // Overwrites the editable columns of the row whose key equals inzerat.id;
            // datumVytvoreni and ukonceno stay unchanged. status is written as the object
            // currently holds it, so a 3 set in memory by a reader is saved here.
            string sqlStr = "UPDATE Inzerat_Inzerat SET datumOd=@datumOd, datumDo=@datumDo, casOd=@casOd, casDo=@casDo, " +
                "duvod=@duvod, idZam=@idZam, idZadavajiciho=@idZadavajiciho, typ=@typ, status=@status, pohlavi=@pohlavi, smenovyModel=@smenovyModel, pozice=@pozice, dobaReakce=@dobaReakce " +
                "WHERE id = " + inzerat.id;

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();

                    SqlCommand cmd = new SqlCommand(sqlStr, connection);
                    cmd.Parameters.AddWithValue("@datumOd", inzerat.datumOd);
                    cmd.Parameters.AddWithValue("@datumDo", inzerat.datumDo);
                    cmd.Parameters.AddWithValue("@casOd", inzerat.casOd);
                    cmd.Parameters.AddWithValue("@casDo", inzerat.casDo);
                    cmd.Parameters.AddWithValue("@duvod", inzerat.duvod);
                    cmd.Parameters.AddWithValue("@idZam", inzerat.zamestnanec.id);
                    cmd.Parameters.AddWithValue("@idZadavajiciho", inzerat.zadavajici.id);
                    cmd.Parameters.AddWithValue("@typ", inzerat.typ);
                    cmd.Parameters.AddWithValue("@status", inzerat.status);
                    cmd.Parameters.AddWithValue("@pohlavi", inzerat.pohlavi);
                    cmd.Parameters.AddWithValue("@smenovyModel", inzerat.smenovyModel);
                    cmd.Parameters.AddWithValue("@pozice", inzerat.pozice);
                    cmd.Parameters.AddWithValue("@dobaReakce", inzerat.dobaReakce);

                    // The number of affected rows is not checked, so the method returns true even
                    // when no row has that id. true means only that no exception occurred.
                    cmd.ExecuteNonQuery();

                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                    // Returning inside the catch still runs the finally block, so the connection
                    // is closed on this path too.
                    return false;
                }
                finally
                {
                    connection.Close();
                }
            }

            return true;
        }


        public static int VlozitPoptavku(Inzerat inzerat)
        {
            // Inserts a request and returns its new id, or 0 on failure. No employee is known yet,
            // so idZam is left out and only zadavajici must be set. The wanted pohlavi,
            // smenovyModel and pozice are stored on the notice itself.
            int inzeratID = 0;
            string sqlStr = "INSERT INTO Inzerat_Inzerat (datumVytvoreni, datumOd, datumDo, casOd, casDo, duvod, idZadavajiciho, typ, status, pohlavi, smenovyModel, pozice, ukonceno, dobaReakce) " +
                            "VALUES (@datumVytvoreni, @datumOd, @datumDo, @casOd, @casDo, @duvod, @idZadavajiciho, @typ, @status, @pohlavi, @smenovyModel, @pozice, @ukonceno, @dobaReakce) " +
                            "SELECT SCOPE_IDENTITY();";
            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {

                try
                {
                    connection.Open();

                    SqlCommand cmd = new SqlCommand(sqlStr, connection);
                    cmd.Parameters.AddWithValue("@datumVytvoreni", inzerat.datumVytvoreni);
                    cmd.Parameters.AddWithValue("@datumOd", inzerat.datumOd);
                    cmd.Parameters.AddWithValue("@datumDo", inzerat.datumDo);
                    cmd.Parameters.AddWithValue("@casOd", inzerat.casOd);
                    cmd.Parameters.AddWithValue("@casDo", inzerat.casDo);
                    cmd.Parameters.AddWithValue("@duvod", inzerat.duvod);
                    cmd.Parameters.AddWithValue("@idZadavajiciho", inzerat.zadavajici.id);
                    cmd.Parameters.AddWithValue("@typ", inzerat.typ);
                    // As with offers, status starts at 1 and ukonceno at 0, whatever values the
                    // object carries.
                    cmd.Parameters.AddWithValue("@status", 1);
                    cmd.Parameters.AddWithValue("@pohlavi", inzerat.pohlavi);
                    cmd.Parameters.AddWithValue("@smenovyModel", inzerat.smenovyModel);
                    cmd.Parameters.AddWithValue("@pozice", inzerat.pozice);
                    cmd.Parameters.AddWithValue("@ukonceno", 0);
                    cmd.Parameters.AddWithValue("@dobaReakce", inzerat.dobaReakce);


                    inzeratID = Convert.ToInt32(cmd.ExecuteScalar());

                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    connection.Close();
                }
            }

            return inzeratID;
        }


        public static bool UpravitPoptavku(Inzerat inzerat)
        {
            // This is the request counterpart of UpravitNabidku: idZam is not touched, and true
            // means only that no exception was raised.
            string sqlStr = "UPDATE Inzerat_Inzerat SET datumOd=@datumOd, datumDo=@datumDo, casOd=@casOd, casDo=@casDo, " +
                "duvod=@duvod, idZadavajiciho=@idZadavajiciho, typ=@typ, status=@status, pohlavi=@pohlavi, smenovyModel=@smenovyModel, pozice=@pozice, dobaReakce=@dobaReakce " +
                "WHERE id = " + inzerat.id;
            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();

                    SqlCommand cmd = new SqlCommand(sqlStr, connection);
                    cmd.Parameters.AddWithValue("@datumOd", inzerat.datumOd);
                    cmd.Parameters.AddWithValue("@datumDo", inzerat.datumDo);
                    cmd.Parameters.AddWithValue("@casOd", inzerat.casOd);
                    cmd.Parameters.AddWithValue("@casDo", inzerat.casDo);
                    cmd.Parameters.AddWithValue("@duvod", inzerat.duvod);
                    cmd.Parameters.AddWithValue("@idZadavajiciho", inzerat.zadavajici.id);
                    cmd.Parameters.AddWithValue("@typ", inzerat.typ);
                    cmd.Parameters.AddWithValue("@status", inzerat.status);
                    cmd.Parameters.AddWithValue("@pohlavi", inzerat.pohlavi);
                    cmd.Parameters.AddWithValue("@smenovyModel", inzerat.smenovyModel);
                    cmd.Parameters.AddWithValue("@pozice", inzerat.pozice);
                    cmd.Parameters.AddWithValue("@dobaReakce", inzerat.dobaReakce);

                    cmd.ExecuteNonQuery();

                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                    return false;
                }
                finally
                {
                    connection.Close();
                }
            }

            return true;
        }


        public static bool ReagovatNaNabidku(Inzerat inzerat)
        {
            // The flag starts as true, and only the catch block turns it to false.
            bool ulozeno = true;

            // The responder's usek is written both to the employee as the lent usek and to the
            // notice, and the notice is set to status 2. zamestnanec and reagujici must both be
            // set, since their ids and usek are read here.
            string sqlStr = "UPDATE Zamestnanec SET idZapujcenehoUseku=@idZapujcenehoUseku WHERE id = " + inzerat.zamestnanec.id + "; " +//přiřadí vypůjčený útvar zaměstnanci
                            "UPDATE Inzerat_Inzerat SET idReagujiciho=@idReagujiciho, status=2, idZapujcenehoUseku=@idZapUseku, ntReagujiciho=@ntReagujiciho WHERE id = " + inzerat.id;//Do nabidky podáte SOUHLAS, a následně do DB ukládá...

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();

                    SqlCommand cmd = new SqlCommand(sqlStr, connection);
                    // The same value, reagujici.idUseku, is bound under two names: one for the
                    // employee update and one for the notice update.
                    cmd.Parameters.AddWithValue("@idZapujcenehoUseku", inzerat.reagujici.idUseku);
                    cmd.Parameters.AddWithValue("@idReagujiciho", inzerat.reagujici.id);
                    cmd.Parameters.AddWithValue("@idZapUseku", inzerat.reagujici.idUseku);
                    // Storing the responder's uzivatel lets the list readers show who answered
                    // without loading the responder again.
                    cmd.Parameters.AddWithValue("@ntReagujiciho", inzerat.reagujici.uzivatel);

                    cmd.ExecuteNonQuery();

                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    // The error is shown to the user, and false tells the caller that the response
                    // was not stored.
                    ulozeno = false;
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    connection.Close();
                }
            }
            return ulozeno;
        }


        /// <summary>
        /// Records a response to a request. inzerat.zamestnanec (the responder's employee) and
        /// inzerat.reagujici must both be set, because their ids are the parameters.
        /// </summary>
        public static bool ReagovatNaPoptavku(Inzerat inzerat)
        {
            bool ulozeno = true;

            // Two UPDATE statements go in one batch on one command. The responder's employee is
            // marked as lent to the poster's usek, and the notice gets that employee, the responder,
            // status 2 and the same usek.
            string sqlStr = "UPDATE Zamestnanec SET idZapujcenehoUseku=@idZapujcenehoUseku WHERE id = @idZam; " +
                            "UPDATE Inzerat_Inzerat SET idZam=@idZam, idReagujiciho=@idReagujiciho, status=2, idZapujcenehoUseku=@idZapujcenehoUseku, ntReagujiciho=@ntReagujiciho WHERE id = @id";

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();

                    SqlCommand cmd = new SqlCommand(sqlStr, connection);
                    // Unlike an offer, where the lent usek is the responder's, here it is the
                    // poster's usek, so zadavajici must also be set. That value comes from column
                    // 48 in the list readers.
                    cmd.Parameters.AddWithValue("@idZapujcenehoUseku", inzerat.zadavajici.idUseku);
                    // The employee id is also written to the notice's idZam, which was left empty
                    // when the request was inserted.
                    cmd.Parameters.AddWithValue("@idZam", inzerat.zamestnanec.id);
                    cmd.Parameters.AddWithValue("@idReagujiciho", inzerat.reagujici.id);
                    cmd.Parameters.AddWithValue("@ntReagujiciho", inzerat.reagujici.uzivatel);
                    cmd.Parameters.AddWithValue("@id", inzerat.id);

                    cmd.ExecuteNonQuery();

                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    // As in ReagovatNaNabidku, the error is shown and false returned.
                    ulozeno = false;
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    connection.Close();
                }
            }
            return ulozeno;
        }


        public static bool SmazatInzarat(int idInzeratu)
        {
            // The flag becomes true only after ExecuteNonQuery returns, so any exception leaves it
            // false.
            bool uspesne = false;

            string sqlStr = "DELETE Inzerat_Inzerat WHERE id = " + idInzeratu; //sqlStr pro smazani inzeratu z DB

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    connection.Open();

                    SqlCommand cmd = new SqlCommand(sqlStr, connection);

                    cmd.ExecuteNonQuery();

                    cmd.Dispose();
                    // Deleting an id that does not exist still reaches this line and reports
                    // success, because the affected row count is not checked.
                    uspesne = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    connection.Close();
                }
            }

            return uspesne;
        }

        #endregion
    }
}
