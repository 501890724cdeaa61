/*
 * Holds one contact person row from the Inzerat_KontaktniOsoba table and provides static methods
 * that read, save by upsert, edit and soft-delete such rows. Each database method opens its own
 * connection from ConnectionString.connectionString and runs a single command. On any exception it
 * shows a message box instead of rethrowing, so callers get whatever was built before the failure:
 * an empty or partial collection, an untouched object, or 0. Reads pass every text column through
 * ToString, so SQL NULL arrives as an empty string. Deleting only clears the aktivni flag, the two
 * fixed selects hide such rows, and a save by uzivatel sets the flag back to 1.
 */
using KompetencniMatice.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using Support;
using System.Windows;

namespace KompetencniMatice.Models
{
    /// <summary>
    /// Each string setter compares with the stored value and raises PropertyChanged through
    /// ViewModelBase only on a real change, so bindings are not refreshed by redundant assignments.
    /// id and idUseku are plain auto-properties and never notify.
    /// </summary>
    public class KontaktniOsoba : ViewModelBase
    {
        /// <summary>
        /// Row identity in Inzerat_KontaktniOsoba. SmazatKontaktniOsobu keys on it, while the save
        /// and edit methods key on uzivatel instead.
        /// </summary>
        public int id { get; set; }
        private string _jmeno;
        public string jmeno
        {
            get { return _jmeno; }
            set { if (_jmeno == value) return; _jmeno = value; OnPropertyChanged("jmeno"); }
        }

        private string _oddeleni;
        public string oddeleni
        {
            get { return _oddeleni; }
            set { if (_oddeleni == value) return; _oddeleni = value; OnPropertyChanged("oddeleni"); }
        }

        private string _stredisko;
        public string stredisko
        {
            get { return _stredisko; }
            set { if (_stredisko == value) return; _stredisko = value; OnPropertyChanged("stredisko"); }
        }

        private string _usek;
        public string usek
        {
            get { return _usek; }
            set { if (_usek == value) return; _usek = value; OnPropertyChanged("usek"); }
        }

        private string _klapka;
        public string klapka
        {
            get { return _klapka; }
            set { if (_klapka == value) return; _klapka = value; OnPropertyChanged("klapka"); }
        }

        private string _mobil;
        public string mobil
        {
            get { return _mobil; }
            set { if (_mobil == value) return; _mobil = value; OnPropertyChanged("mobil"); }
        }

        private string _email;
        public string email
        {
            get { return _email; }
            set { if (_email == value) return; _email = value; OnPropertyChanged("email"); }
        }

        private string _pozice;
        public string pozice
        {
            get { return _pozice; }
            set { if (_pozice == value) return; _pozice = value; OnPropertyChanged("pozice"); }
        }

        private string _smenovyModel;
        public string smenovyModel
        {
            get { return _smenovyModel; }
            set { if (_smenovyModel == value) return; _smenovyModel = value; OnPropertyChanged("smenovyModel"); }
        }

        private string _zavod;
        public string zavod
        {
            get { return _zavod; }
            set { if (_zavod == value) return; _zavod = value; OnPropertyChanged("zavod"); }
        }

        private string _hala;
        public string hala
        {
            get { return _hala; }
            set { if (_hala == value) return; _hala = value; OnPropertyChanged("hala"); }
        }

        private string _vchod;
        public string vchod
        {
            get { return _vchod; }
            set { if (_vchod == value) return; _vchod = value; OnPropertyChanged("vchod"); }
        }

        private string _mistoVyzvednuti;
        public string mistoVyzvednuti
        {
            get { return _mistoVyzvednuti; }
            set { if (_mistoVyzvednuti == value) return; _mistoVyzvednuti = value; OnPropertyChanged("mistoVyzvednuti"); }
        }

        /// <summary>
        /// Key for UlozitKontaktniOsobu and UpravitKontaktniOsobu, whose WHERE clauses match on
        /// this column rather than on id.
        /// </summary>
        private string _uzivatel;
        public string uzivatel
        {
            get { return _uzivatel; }
            set { if (_uzivatel == value) return; _uzivatel = value; OnPropertyChanged("uzivatel"); }
        }

        /// <summary>
        /// Refers to Usek.id. The selects read it through an inner join, so only contacts with a
        /// matching Usek row come back, and nazevUseku carries that row's nazev.
        /// </summary>
        public int idUseku { get; set; }

        private string _nazevUseku;
        public string nazevUseku
        {
            get { return _nazevUseku; }
            set { if (_nazevUseku == value) return; _nazevUseku = value; OnPropertyChanged("nazevUseku"); }
        }

        /// <summary>
        /// Leaves every string null and both ids 0. HledejKontaktPodleNT returns an object in
        /// exactly this state when no row matches.
        /// </summary>
        public KontaktniOsoba()
        {

        }

        /// <summary>
        /// Copies field by field through the setters, so the new object raises PropertyChanged for
        /// each non-null string as it is filled. Strings are immutable, so sharing them with the
        /// source does not tie the two objects together.
        /// </summary>
        public KontaktniOsoba(KontaktniOsoba kontakt)
        {
            this.id = kontakt.id;
            this.jmeno = kontakt.jmeno;
            this.oddeleni = kontakt.oddeleni;
            this.stredisko = kontakt.stredisko;
            this.usek = kontakt.usek;
            this.klapka = kontakt.klapka;
            this.mobil = kontakt.mobil;
            this.email = kontakt.email;
            this.pozice = kontakt.pozice;
            this.smenovyModel = kontakt.smenovyModel;
            this.zavod = kontakt.zavod;
            this.hala = kontakt.hala;
            this.vchod = kontakt.vchod;
            this.mistoVyzvednuti = kontakt.mistoVyzvednuti;
            this.uzivatel = kontakt.uzivatel;
            this.idUseku = kontakt.idUseku;
            this.nazevUseku = kontakt.nazevUseku;
        }

        /// <summary>
        /// Returns the active contacts sorted by jmeno, with one new object per row. Reader
        /// positions 0 to 16 follow the SELECT list order, so adding or reordering a column in the
        /// query means shifting every index below.
        /// </summary>
        public static ObservableCollection<KontaktniOsoba> SelectKontakty()
        {
            ObservableCollection<KontaktniOsoba> kolekce = new ObservableCollection<KontaktniOsoba>();
            string sqlStr = "SELECT a.id, a.jmeno, a.oddeleni, a.stredisko, a.usek, a.klapka, a.mobil, a.email, a.pozice, a.smenovyModel, a.zavod, a.hala, a.vchod, a.mistoVyzvednuti, a.uzivatel, a.idUseku, b.nazev FROM Inzerat_KontaktniOsoba AS a JOIN Usek AS b on b.id = a.idUseku " +
                             "WHERE aktivni = 1 " +
                             "ORDER BY a.jmeno";

            using (SqlConnection myConnection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    myConnection.Open();
                    SqlCommand myCommand = new SqlCommand(sqlStr, myConnection);
                    // The reader is consumed before the command is disposed. An exception while
                    // reading leaves the rows already added in kolekce, and that partial
                    // collection is still returned.
                    SqlDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        KontaktniOsoba kontakt = new KontaktniOsoba();
                        // GetInt32 needs a non-null integer column. ToString on the other columns
                        // turns DBNull into an empty string, so these properties are never null
                        // after a read.
                        kontakt.id = myReader.GetInt32(0);
                        kontakt.jmeno = myReader.GetValue(1).ToString();
                        kontakt.oddeleni = myReader.GetValue(2).ToString();
                        kontakt.stredisko = myReader.GetValue(3).ToString();
                        kontakt.usek = myReader.GetValue(4).ToString();
                        kontakt.klapka = myReader.GetValue(5).ToString();
                        kontakt.mobil = myReader.GetValue(6).ToString();
                        kontakt.email = myReader.GetValue(7).ToString();
                        kontakt.pozice = myReader.GetValue(8).ToString();
                        kontakt.smenovyModel = myReader.GetValue(9).ToString();
                        kontakt.zavod = myReader.GetValue(10).ToString();
                        kontakt.hala = myReader.GetValue(11).ToString();
                        kontakt.vchod = myReader.GetValue(12).ToString();
                        kontakt.mistoVyzvednuti = myReader.GetValue(13).ToString();
                        kontakt.uzivatel = myReader.GetValue(14).ToString();
                        // The inner join has already dropped rows with a NULL or unmatched
                        // idUseku, so this column holds a matching Usek id.
                        kontakt.idUseku = myReader.GetInt32(15);
                        kontakt.nazevUseku = myReader.GetValue(16).ToString();
                        kolekce.Add(kontakt);
                    }
                    myCommand.Dispose();
                }
                catch (Exception ex)
                {
                    // The error is shown and swallowed here, so the caller cannot tell a failed
                    // query from an empty result.
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    myConnection.Close();
                }
            }
            return kolekce;
        }

        /// <summary>
        /// Looks up the active contact whose uzivatel equals the literal in the query text. The
        /// object exists before the query runs, so with no match the caller gets an empty contact
        /// (id 0, null strings) rather than null. With several matches the loop overwrites the same
        /// object and the last row read wins.
        /// </summary>
        public static KontaktniOsoba HledejKontaktPodleNT()
        {
            KontaktniOsoba kontakt = new KontaktniOsoba();
            string sqlStr = "SELECT a.id, a.jmeno, a.oddeleni, a.stredisko, a.usek, a.klapka, a.mobil, a.email, a.pozice, a.smenovyModel, a.zavod, a.hala, a.vchod, a.mistoVyzvednuti, a.uzivatel, a.idUseku, b.nazev FROM Inzerat_KontaktniOsoba AS a JOIN Usek AS b on b.id = a.idUseku " +
                                "WHERE uzivatel = 'usr0001' AND aktivni = 1";

            using (SqlConnection myConnection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    myConnection.Open();
                    SqlCommand myCommand = new SqlCommand(sqlStr, myConnection);
                    SqlDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        kontakt.id = myReader.GetInt32(0);
                        kontakt.jmeno = myReader.GetValue(1).ToString();
                        kontakt.oddeleni = myReader.GetValue(2).ToString();
                        kontakt.stredisko = myReader.GetValue(3).ToString();
                        kontakt.usek = myReader.GetValue(4).ToString();
                        kontakt.klapka = myReader.GetValue(5).ToString();
                        kontakt.mobil = myReader.GetValue(6).ToString();
                        kontakt.email = myReader.GetValue(7).ToString();
                        kontakt.pozice = myReader.GetValue(8).ToString();
                        kontakt.smenovyModel = myReader.GetValue(9).ToString();
                        kontakt.zavod = myReader.GetValue(10).ToString();
                        kontakt.hala = myReader.GetValue(11).ToString();
                        kontakt.vchod = myReader.GetValue(12).ToString();
                        kontakt.mistoVyzvednuti = myReader.GetValue(13).ToString();
                        kontakt.uzivatel = myReader.GetValue(14).ToString();
                        kontakt.idUseku = myReader.GetInt32(15);
                        kontakt.nazevUseku = myReader.GetValue(16).ToString();
                    }
                    myCommand.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    myConnection.Close();
                }
            }
            return kontakt;
        }

        /// <summary>
        /// Runs the caller's complete SQL text as given and maps each row by position. The query
        /// must return id, jmeno and the thirteen following text columns in the same order as
        /// SelectKontakty. Only columns 0 to 14 are read, so idUseku and nazevUseku keep their
        /// defaults of 0 and null, and any further columns are ignored.
        /// </summary>
        public static ObservableCollection<KontaktniOsoba> HledejKontakt(string sqlStr)
        {
            ObservableCollection<KontaktniOsoba> kolekce = new ObservableCollection<KontaktniOsoba>();
            using (SqlConnection myConnection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    myConnection.Open();
                    SqlCommand myCommand = new SqlCommand(sqlStr, myConnection);
                    SqlDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        KontaktniOsoba kontakt = new KontaktniOsoba();
                        kontakt.id = myReader.GetInt32(0);
                        kontakt.jmeno = myReader.GetValue(1).ToString();
                        kontakt.oddeleni = myReader.GetValue(2).ToString();
                        kontakt.stredisko = myReader.GetValue(3).ToString();
                        kontakt.usek = myReader.GetValue(4).ToString();
                        kontakt.klapka = myReader.GetValue(5).ToString();
                        kontakt.mobil = myReader.GetValue(6).ToString();
                        kontakt.email = myReader.GetValue(7).ToString();
                        kontakt.pozice = myReader.GetValue(8).ToString();
                        kontakt.smenovyModel = myReader.GetValue(9).ToString();
                        kontakt.zavod = myReader.GetValue(10).ToString();
                        kontakt.hala = myReader.GetValue(11).ToString();
                        kontakt.vchod = myReader.GetValue(12).ToString();
                        kontakt.mistoVyzvednuti = myReader.GetValue(13).ToString();
                        kontakt.uzivatel = myReader.GetValue(14).ToString();
                        kolekce.Add(kontakt);
                    }
                    myCommand.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    myConnection.Close();
                }
            }
            return kolekce;
        }

        /// <summary>
        /// Upserts by uzivatel in one batch: the UPDATE runs first, and the INSERT runs only when
        /// it touched no row. Both branches write aktivni = 1, so saving a soft-deleted contact
        /// makes it visible again in the selects. Returns the new identity after an insert, 0 after
        /// an update, and also 0 when an exception was shown.
        /// </summary>
        public static int UlozitKontaktniOsobu(KontaktniOsoba kontakt)
        {
            string sqlStr = "UPDATE Inzerat_KontaktniOsoba SET jmeno=@jmeno, oddeleni=@oddeleni, stredisko=@stredisko, usek=@usek, klapka=@klapka, mobil=@mobil, email=@email, pozice=@pozice, smenovyModel=@smenovyModel, zavod=@zavod, hala=@hala, vchod=@vchod, mistoVyzvednuti=@mistoVyzvednuti, uzivatel=@uzivatel, aktivni=@aktivni, idUseku=@idUseku " +
                            "WHERE uzivatel = @uzivatel " +
                            "IF @@ROWCOUNT=0 " +
                            "INSERT INTO Inzerat_KontaktniOsoba (jmeno, oddeleni, stredisko, usek, klapka, mobil, email, pozice, smenovyModel, zavod, hala, vchod, mistoVyzvednuti, uzivatel, aktivni, idUseku) " +
                            "VALUES (@jmeno, @oddeleni, @stredisko, @usek, @klapka, @mobil, @email, @pozice, @smenovyModel, @zavod, @hala, @vchod, @mistoVyzvednuti, @uzivatel, @aktivni, @idUseku) " +
                            "SELECT SCOPE_IDENTITY();";
            int vracenaHodnota = 0;
            using (SqlConnection myConnection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    myConnection.Open();
                    SqlCommand myCommand = new SqlCommand(sqlStr, myConnection);
                    myCommand.Parameters.AddWithValue("@jmeno", kontakt.jmeno);
                    myCommand.Parameters.AddWithValue("@oddeleni", kontakt.oddeleni);
                    myCommand.Parameters.AddWithValue("@stredisko", kontakt.stredisko);
                    myCommand.Parameters.AddWithValue("@usek", kontakt.usek);
                    myCommand.Parameters.AddWithValue("@klapka", kontakt.klapka);
                    myCommand.Parameters.AddWithValue("@mobil", kontakt.mobil);
                    myCommand.Parameters.AddWithValue("@email", kontakt.email);
                    myCommand.Parameters.AddWithValue("@pozice", kontakt.pozice);
                    myCommand.Parameters.AddWithValue("@smenovyModel", kontakt.smenovyModel);
                    myCommand.Parameters.AddWithValue("@zavod", kontakt.zavod);
                    myCommand.Parameters.AddWithValue("@hala", kontakt.hala);
                    myCommand.Parameters.AddWithValue("@vchod", kontakt.vchod);
                    myCommand.Parameters.AddWithValue("@mistoVyzvednuti", kontakt.mistoVyzvednuti);
                    myCommand.Parameters.AddWithValue("@uzivatel", kontakt.uzivatel);
                    // aktivni is always sent as 1, because the class has no property for it.
                    myCommand.Parameters.AddWithValue("@aktivni", 1);
                    myCommand.Parameters.AddWithValue("@idUseku", kontakt.idUseku);
                    // SCOPE_IDENTITY() is NULL when the UPDATE found the row (nothing inserted);
                    // Convert.ToInt32 would throw on it, so 0 is returned then.
                    object noveId = myCommand.ExecuteScalar();
                    vracenaHodnota = noveId == DBNull.Value ? 0 : Convert.ToInt32(noveId);
                    myCommand.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    myConnection.Close();
                }
            }
            return vracenaHodnota;
        }

        /// <summary>
        /// Soft delete: the row stays in the table with aktivni = 0, and the aktivni = 1 filters in
        /// SelectKontakty and HledejKontaktPodleNT then exclude it. Only id is used from the passed
        /// object.
        /// </summary>
        public static void SmazatKontaktniOsobu(KontaktniOsoba kontakt)
        {
            string sqlStr = "UPDATE Inzerat_KontaktniOsoba SET aktivni=0 WHERE id = " + kontakt.id.ToString() + ";";

            using (SqlConnection myConnection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    myConnection.Open();
                    SqlCommand myCommand = new SqlCommand(sqlStr, myConnection);
                    // The affected-row count is discarded, so an id with no row passes without
                    // notice.
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    myConnection.Close();
                }
            }
        }


        /// <summary>
        /// Updates the text fields of every row whose uzivatel matches, leaving email, uzivatel,
        /// aktivni and idUseku as stored. Unlike UlozitKontaktniOsobu it never inserts, so a
        /// contact with no existing row is not written.
        /// </summary>
        public static void UpravitKontaktniOsobu(KontaktniOsoba kontakt)
        {
            string sqlStr = "UPDATE Inzerat_KontaktniOsoba SET jmeno=@jmeno, oddeleni=@oddeleni, stredisko=@stredisko, usek=@usek, klapka=@klapka, mobil=@mobil, pozice=@pozice, smenovyModel=@smenovyModel, zavod=@zavod, hala=@hala, vchod=@vchod, mistoVyzvednuti=@mistoVyzvednuti " +
                            "WHERE uzivatel = @uzivatel";
            using (SqlConnection myConnection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    myConnection.Open();
                    SqlCommand myCommand = new SqlCommand(sqlStr, myConnection);
                    // A null uzivatel is sent as an empty string, so the UPDATE then targets rows
                    // whose uzivatel is empty instead of failing on a parameter without a value.
                    myCommand.Parameters.AddWithValue("@uzivatel", kontakt.uzivatel ?? string.Empty);

                    // SqlClient treats a parameter whose Value is null as not supplied, and the
                    // command fails. Each null property is therefore sent as DBNull.Value, which
                    // writes SQL NULL into that column.
                    if (kontakt.jmeno != null) myCommand.Parameters.AddWithValue("@jmeno", kontakt.jmeno);
                    else myCommand.Parameters.AddWithValue("@jmeno", DBNull.Value);

                    if (kontakt.oddeleni != null) myCommand.Parameters.AddWithValue("@oddeleni", kontakt.oddeleni);
                    else myCommand.Parameters.AddWithValue("@oddeleni", DBNull.Value);

                    if (kontakt.stredisko != null) myCommand.Parameters.AddWithValue("@stredisko", kontakt.stredisko);
                    else myCommand.Parameters.AddWithValue("@stredisko", DBNull.Value);

                    if (kontakt.usek != null) myCommand.Parameters.AddWithValue("@usek", kontakt.usek);
                    else myCommand.Parameters.AddWithValue("@usek", DBNull.Value);

                    if (kontakt.klapka != null) myCommand.Parameters.AddWithValue("@klapka", kontakt.klapka);
                    else myCommand.Parameters.AddWithValue("@klapka", DBNull.Value);

                    if (kontakt.mobil != null) myCommand.Parameters.AddWithValue("@mobil", kontakt.mobil);
                    else myCommand.Parameters.AddWithValue("@mobil", DBNull.Value);

                    if (kontakt.pozice != null) myCommand.Parameters.AddWithValue("@pozice", kontakt.pozice);
                    else myCommand.Parameters.AddWithValue("@pozice", DBNull.Value);

                    if (kontakt.smenovyModel != null) myCommand.Parameters.AddWithValue("@smenovyModel", kontakt.smenovyModel);
                    else myCommand.Parameters.AddWithValue("@smenovyModel", DBNull.Value);

                    if (kontakt.zavod != null) myCommand.Parameters.AddWithValue("@zavod", kontakt.zavod);
                    else myCommand.Parameters.AddWithValue("@zavod", DBNull.Value);

                    if (kontakt.hala != null) myCommand.Parameters.AddWithValue("@hala", kontakt.hala);
                    else myCommand.Parameters.AddWithValue("@hala", DBNull.Value);

                    if (kontakt.vchod != null) myCommand.Parameters.AddWithValue("@vchod", kontakt.vchod);
                    else myCommand.Parameters.AddWithValue("@vchod", DBNull.Value);

                    if (kontakt.mistoVyzvednuti != null) myCommand.Parameters.AddWithValue("@mistoVyzvednuti", kontakt.mistoVyzvednuti);
                    else myCommand.Parameters.AddWithValue("@mistoVyzvednuti", DBNull.Value);



                    // The changed-row count is discarded, so a uzivatel that matches nothing is
                    // not reported.
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    myConnection.Close();
                }

            }
        }
    }
}
