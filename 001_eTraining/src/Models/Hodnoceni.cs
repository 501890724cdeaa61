/*
 * Holds one evaluation record of an employee and persists it in the Hodnoceni table. Each property
 * setter raises a change notification through ViewModelBase, but only when the value actually
 * changes. A row with uzavreno 0 is the employee's open evaluation. VlozitPrvniHodnoceni or
 * VlozitNoveHodnoceni create such a row and SelectAktualniHodnoceniZam loads it. UlozitHodnoceni
 * writes it back and can close it, stamping the current time, after which it is listed by
 * SelectHistorieHodnoceniZam. SelectVsechnaHodnoceniZam returns both kinds. Each static method
 * opens and closes its own SqlConnection and shows exceptions in a MessageBox without rethrowing.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;
using eTraining.ViewModels;
using Support;

namespace eTraining.Models
{
    /// <summary>
    /// Deriving from ViewModelBase lets bound views pick up changes made to the properties below.
    /// </summary>
    public class Hodnoceni : ViewModelBase
    {
        /// <summary>
        /// id and idZam are plain auto-properties, so changing them raises no notification.
        /// </summary>
        public int id { get; set; }
        public int idZam { get; set; }
        //Připisovaná stručná slovní charakteristika vyjadřující nejpalčivější body
        private string _poznamka;
        public string poznamka
        {
            get { return _poznamka; }
            set
            {
                // The equality check stops redundant PropertyChanged events, for example when a
                // loaded value is set again.
                if (_poznamka == value) return;
                _poznamka = value;
                OnPropertyChanged("poznamka");
            }
        }
        private int _hodnoceniStanic;
        public int hodnoceniStanic
        {
            get { return _hodnoceniStanic; }
            set
            {
                if (_hodnoceniStanic == value) return;
                _hodnoceniStanic = value;
                OnPropertyChanged("hodnoceniStanic");
            }
        }

        private bool _chlPrvniDen;
        public bool chlPrvniDen
        {
            get { return _chlPrvniDen; }
            set
            {
                if (_chlPrvniDen == value) return;
                _chlPrvniDen = value;
                OnPropertyChanged("chlPrvniDen");
            }
        }
        private bool _chlPravidla;
        public bool chlPravidla
        {
            get { return _chlPravidla; }
            set
            {
                if (_chlPravidla == value) return;
                _chlPravidla = value;
                OnPropertyChanged("chlPravidla");
            }
        }
        private bool _chlStanice;
        public bool chlStanice
        {
            get { return _chlStanice; }
            set
            {
                if (_chlStanice == value) return;
                _chlStanice = value;
                OnPropertyChanged("chlStanice");
            }
        }
        private int _pocetStanic;
        public int pocetStanic
        {
            get { return _pocetStanic; }
            set
            {
                if (_pocetStanic == value) return;
                _pocetStanic = value;
                OnPropertyChanged("pocetStanic");
            }
        }
        //1 pokud je Hodnocení uzavřeno
        private bool _uzavreno;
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
        /// <summary>
        /// Stays at default(DateTime) when the stored date is NULL, which is the case for open
        /// evaluations saved by UlozitHodnoceni.
        /// </summary>
        private DateTime _datumHodnoceni;
        public DateTime datumHodnoceni
        {
            get { return _datumHodnoceni; }
            set
            {
                if (_datumHodnoceni == value) return;
                _datumHodnoceni = value;
                OnPropertyChanged("datumHodnoceni");
            }
        }
        private int _pocetSeznamen;
        public int pocetSeznamen
        {
            get { return _pocetSeznamen; }
            set
            {
                if (_pocetSeznamen == value) return;
                _pocetSeznamen = value;
                OnPropertyChanged("pocetSeznamen");
            }
        }

        public static ObservableCollection<Hodnoceni> SelectHistorieHodnoceniZam(int idZam)
        {
            ObservableCollection<Hodnoceni> hodnoceni = new ObservableCollection<Hodnoceni>();
            // Only closed evaluations are returned. The order is left to the database, because
            // there is no ORDER BY.
            string sql = "SELECT * FROM Hodnoceni WHERE idZam = @idZam AND uzavreno = 1";
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(sql, conn);
                    cmd.Parameters.AddWithValue("@idZam", idZam);
                    SqlDataReader rdr = cmd.ExecuteReader();
                    while (rdr.Read())
                    {
                        Hodnoceni hodn = new Hodnoceni();
                        // Columns are read by position: id, idZam, poznamka, hodnoceniStanic,
                        // chlPrvniDen, chlPravidla, chlStanice, pocetStanic, uzavreno,
                        // datumHodnoceni.
                        hodn.id = rdr.GetInt32(0);
                        hodn.idZam = rdr.GetInt32(1);
                        // A NULL note becomes an empty string here, through DBNull.ToString.
                        hodn.poznamka = rdr.GetValue(2).ToString();
                        hodn.hodnoceniStanic = rdr.GetInt32(3);
                        hodn.chlPrvniDen = rdr.GetBoolean(4);
                        hodn.chlPravidla = rdr.GetBoolean(5);
                        hodn.chlStanice = rdr.GetBoolean(6);
                        hodn.pocetStanic = rdr.GetInt32(7);
                        hodn.uzavreno = rdr.GetBoolean(8);
                        // datumHodnoceni can be NULL, so it is checked before GetDateTime, which
                        // would throw on NULL. The other columns are read without a check.
                        if (rdr.GetValue(9) != DBNull.Value)
                            hodn.datumHodnoceni = rdr.GetDateTime(9);
                        hodnoceni.Add(hodn);
                    }
                    cmd.Dispose();
                }
                catch (Exception msg)
                {
                    MessageBox.Show(msg.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return hodnoceni;
        }
        public static ObservableCollection<Hodnoceni> SelectVsechnaHodnoceniZam(int idZam)
        {
            ObservableCollection<Hodnoceni> hodnoceni = new ObservableCollection<Hodnoceni>();
            // uzavreno DESC lists closed evaluations (1) before open ones (0), and id orders the
            // rows within each group.
            string sql = "SELECT * FROM Hodnoceni WHERE idZam = @idZam ORDER BY uzavreno DESC, id";
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(sql, conn);
                    cmd.Parameters.AddWithValue("@idZam", idZam);
                    SqlDataReader rdr = cmd.ExecuteReader();
                    while (rdr.Read())
                    {
                        Hodnoceni hodn = new Hodnoceni();
                        hodn.id = rdr.GetInt32(0);
                        hodn.idZam = rdr.GetInt32(1);
                        hodn.poznamka = rdr.GetValue(2).ToString();
                        hodn.hodnoceniStanic = rdr.GetInt32(3);
                        hodn.chlPrvniDen = rdr.GetBoolean(4);
                        hodn.chlPravidla = rdr.GetBoolean(5);
                        hodn.chlStanice = rdr.GetBoolean(6);
                        hodn.pocetStanic = rdr.GetInt32(7);
                        hodn.uzavreno = rdr.GetBoolean(8);
                        if (rdr.GetValue(9) != DBNull.Value)
                            hodn.datumHodnoceni = rdr.GetDateTime(9);
                        hodnoceni.Add(hodn);
                    }
                    cmd.Dispose();
                }
                catch (Exception msg)
                {
                    MessageBox.Show(msg.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return hodnoceni;
        }
        public static Hodnoceni SelectAktualniHodnoceniZam(int idZam)
        {
            // If no open row exists, the caller gets this blank object with id 0, and also gets it
            // when the query fails.
            Hodnoceni hodnoceni = new Hodnoceni();
            string sql = "SELECT * FROM Hodnoceni WHERE idZam = @idZam AND uzavreno = 0";
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(sql, conn);
                    cmd.Parameters.AddWithValue("@idZam", idZam);
                    SqlDataReader rdr = cmd.ExecuteReader();
                    // Each row replaces the object, so if several open rows exist, the last one
                    // read is returned.
                    while (rdr.Read())
                    {
                        hodnoceni = new Hodnoceni();
                        hodnoceni.id = rdr.GetInt32(0);
                        hodnoceni.idZam = rdr.GetInt32(1);
                        hodnoceni.poznamka = rdr.GetValue(2).ToString();
                        hodnoceni.hodnoceniStanic = rdr.GetInt32(3);
                        hodnoceni.chlPrvniDen = rdr.GetBoolean(4);
                        hodnoceni.chlPravidla = rdr.GetBoolean(5);
                        hodnoceni.chlStanice = rdr.GetBoolean(6);
                        hodnoceni.pocetStanic = rdr.GetInt32(7);
                        hodnoceni.uzavreno = rdr.GetBoolean(8);
                        if (rdr.GetValue(9) != DBNull.Value)
                            hodnoceni.datumHodnoceni = rdr.GetDateTime(9);
                    }
                    cmd.Dispose();
                }
                catch (Exception msg)
                {
                    // Setting properties on the new object raises PropertyChanged, but nothing is
                    // subscribed yet.
                    MessageBox.Show(msg.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return hodnoceni;
        }

        public static void VlozitPrvniHodnoceni(int idZam)
        {
            // The new row is open (uzavreno 0), with hodnoceniStanic and all three checklist flags
            // at 0 and pocetStanic at 1. poznamka and datumHodnoceni are left to the column
            // defaults.
            string sql = "INSERT INTO Hodnoceni (idZam, hodnoceniStanic, chlPrvniDen, chlPravidla, chlStanice, pocetStanic, uzavreno) VALUES (@idZam, 0, 0, 0, 0, 1, 0)";
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(sql, conn);
                    cmd.Parameters.AddWithValue("@idZam", idZam);
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }
                catch (Exception msg)
                {
                    MessageBox.Show(msg.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        public static int VlozitNoveHodnoceni(Hodnoceni hodnoceni)
        {
            int id = 0;
            // The batch inserts the row and then returns its new key through SCOPE_IDENTITY.
            // poznamka and datumHodnoceni are not inserted.
            string sql = "INSERT INTO Hodnoceni (idZam, hodnoceniStanic, chlPrvniDen, chlPravidla, chlStanice, pocetStanic, uzavreno) VALUES (@idZam, @hodnoceniStanic, @chlPrvniDen, @chlPravidla, @chlStanice, @pocetStanic, @uzavreno) SELECT SCOPE_IDENTITY();";
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(sql, conn);                    
                    cmd.Parameters.AddWithValue("@idZam", hodnoceni.idZam);
                    cmd.Parameters.AddWithValue("@hodnoceniStanic", hodnoceni.hodnoceniStanic);
                    cmd.Parameters.AddWithValue("@chlPrvniDen", hodnoceni.chlPrvniDen);
                    cmd.Parameters.AddWithValue("@chlPravidla", hodnoceni.chlPravidla);
                    cmd.Parameters.AddWithValue("@chlStanice", hodnoceni.chlStanice);
                    cmd.Parameters.AddWithValue("@pocetStanic", hodnoceni.pocetStanic);
                    // The row is always inserted as open, whatever hodnoceni.uzavreno holds.
                    cmd.Parameters.AddWithValue("@uzavreno", 0);                    
                    // Example: a returned key of 31 becomes the result. If the insert throws, the
                    // result stays 0.
                    id = Convert.ToInt32(cmd.ExecuteScalar());
                    cmd.Dispose();
                }
                catch (Exception msg)
                {
                    MessageBox.Show(msg.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            // The passed object is not changed. Its id is still whatever the caller set, so the
            // returned key has to be stored by the caller.
            return id;
        }
        public static Hodnoceni UlozitHodnoceni(Hodnoceni hodnoceni, bool uzavrit)
        {
            // Every editable column is overwritten by id, including uzavreno and datumHodnoceni,
            // which are set from the uzavrit argument.
            string sql = "UPDATE Hodnoceni SET poznamka=@poznamka, " +
             "hodnoceniStanic=@hodnoceniStanic, " +
             "chlPrvniDen=@chlPrvniDen, chlPravidla=@chlPravidla, chlStanice=@chlStanice, pocetStanic=@pocetStanic, " +
             "uzavreno=@uzavreno, " +
             "datumHodnoceni=@datumHodnoceni WHERE id = @id";
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(sql, conn);
                    cmd.Parameters.AddWithValue("@id", hodnoceni.id);
                    // A null note is stored as SQL NULL. An empty string loaded from a NULL note
                    // is saved back as an empty string.
                    if (hodnoceni.poznamka!=null)
                        cmd.Parameters.AddWithValue("@poznamka", hodnoceni.poznamka);
                    else
                        cmd.Parameters.AddWithValue("@poznamka", DBNull.Value);
                    cmd.Parameters.AddWithValue("@hodnoceniStanic", hodnoceni.hodnoceniStanic);
                    cmd.Parameters.AddWithValue("@chlPrvniDen", hodnoceni.chlPrvniDen);
                    cmd.Parameters.AddWithValue("@chlPravidla", hodnoceni.chlPravidla);
                    cmd.Parameters.AddWithValue("@chlStanice", hodnoceni.chlStanice);
                    cmd.Parameters.AddWithValue("@pocetStanic", hodnoceni.pocetStanic);
                    // uzavrit decides the stored state. With false, an evaluation that was closed
                    // is stored as open again and its date is cleared.
                    cmd.Parameters.AddWithValue("@uzavreno", uzavrit);
                    // With uzavrit true, the row takes the current local time and moves into the
                    // history list. With false, the date is written as NULL.
                    if (uzavrit)
                        cmd.Parameters.AddWithValue("@datumHodnoceni", DateTime.Now);
                    else
                        cmd.Parameters.AddWithValue("@datumHodnoceni", DBNull.Value);                
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }
                catch (Exception msg)
                {
                    MessageBox.Show(msg.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
                // The same object is returned as passed in. Its uzavreno and datumHodnoceni are
                // not updated to match what was just stored.
                return hodnoceni;
            }
        }
    }
}
