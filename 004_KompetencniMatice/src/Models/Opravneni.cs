/*
 * Loads and stores rows of the Opravneni table, each one a user's nt login key, first and last
 * name, department, email, numeric role and idUseku. Every static method opens its own
 * SqlConnection and runs one command. Any exception is shown in a MessageBox titled "Problém s
 * připojením" and is not rethrown, and finally closes the connection. Most queries and writes are
 * limited to the idUseku value from the application settings, and every nt sent to the database is
 * lowercased. Readers map columns by position: 0 nt, 1 jmeno, 2 prijmeni, 3 oddeleni, 4 email, 5
 * role, 6 idUseku.
 */
using KompetencniMatice.Properties;
using KompetencniMatice.ViewModels;
using Support;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;

namespace KompetencniMatice.Models
{
    /// <summary>
    /// A bindable user record. Each string setter and the role setter returns early on an equal
    /// value and otherwise calls OnPropertyChanged from ViewModelBase, so bound views hear only
    /// real changes.
    /// </summary>
    public class Opravneni : ViewModelBase
    {
        /// <summary>
        /// idUseku is a plain auto-property and, unlike the other fields, raises no change
        /// notification.
        /// </summary>
        public int idUseku { get; set; }
        private string _nt;
        public string nt
        {
            get { return _nt; }
            set
            {
                if (_nt == value)
                    return;
                _nt = value;
                OnPropertyChanged("nt");
            }
        }
        private int _role;
        public int role
        {
            get { return _role; }
            set
            {
                if (_role == value)
                    return;
                _role = value;
                OnPropertyChanged("role");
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
                // zobrazeneJmeno has no field of its own and is computed from jmeno and prijmeni,
                // so a change to either must announce it too.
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

        /// <summary>
        /// Built on each read as prijmeni, a space, then jmeno: prijmeni "X" and jmeno "Y" give "X
        /// Y". A null part counts as empty, so a missing prijmeni gives " Y". The setter discards
        /// the assigned value and only re-raises the notification.
        /// </summary>
        public string zobrazeneJmeno
        {
            get { return prijmeni + " " + jmeno; }
            set { OnPropertyChanged("zobrazeneJmeno"); }
        }


        private string _oddeleni;

        public string oddeleni
        {
            get { return _oddeleni; }
            set
            {
                if (_oddeleni == value)
                    return;
                _oddeleni = value;
                OnPropertyChanged("oddeleni");
            }
        }

        private string _email;

        public string email
        {
            get { return _email; }
            set
            {
                if (_email == value)
                    return;
                _email = value;
                OnPropertyChanged("email");
            }
        }
        

        public static ObservableCollection<Opravneni> SelectUzivatele()
        {
            ObservableCollection<Opravneni> seznam = new ObservableCollection<Opravneni>();
            // The unit filter is the idUseku setting written into the SQL as number text; with
            // idUseku 5 the query ends in "WHERE idUseku =5".
            string sqlString = "SELECT * FROM Opravneni WHERE idUseku =" + KompetencniMatice.Properties.Settings.Default.idUseku.ToString();
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    SqlCommand sqlCmd = new SqlCommand(sqlString, konekt);
                    // Because of SELECT *, the positional reads below depend on the table's column
                    // order being nt, jmeno, prijmeni, oddeleni, email, role, idUseku.
                    SqlDataReader cteni = sqlCmd.ExecuteReader();
                    while (cteni.Read())
                    {
                        Opravneni Uzivatel = new Opravneni();
                        
                        // For a NULL column GetValue returns DBNull.Value, whose ToString is an
                        // empty string, so NULL text columns arrive as "" and not as null.
                        Uzivatel.nt = cteni.GetValue(0).ToString();
                        Uzivatel.jmeno = cteni.GetValue(1).ToString();
                        Uzivatel.prijmeni = cteni.GetValue(2).ToString();
                        Uzivatel.oddeleni = cteni.GetValue(3).ToString();
                        Uzivatel.email = cteni.GetValue(4).ToString();
                        // GetInt32 throws on a NULL role. The catch then shows the message, and
                        // the method still returns the rows added before that one.
                        Uzivatel.role = cteni.GetInt32(5);
                        // Convert.ToInt32 accepts any numeric column type here, but it throws on
                        // DBNull, with the same outcome as a NULL role.
                        Uzivatel.idUseku = Convert.ToInt32(cteni.GetValue(6));
                        seznam.Add(Uzivatel);
                    }

                    sqlCmd.Dispose();
                }
                catch (Exception ex)
                {
                    // The error reaches only the user. The caller gets an empty or partly filled
                    // list and cannot tell it from a unit with few users.
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    konekt.Close();
                }
            }
            return seznam;
        }

        /// <summary>
        /// Same row mapping as SelectUzivatele, but filtered by the Windows login running the
        /// program (lower case) rather than by idUseku.
        /// </summary>
        public static ObservableCollection<Opravneni> SelectUzivatelePodleNT()
        {
            ObservableCollection<Opravneni> seznam = new ObservableCollection<Opravneni>();
            string sqlString = @"SELECT * FROM Opravneni WHERE nt = @nt";
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    SqlCommand sqlCmd = new SqlCommand(sqlString, konekt);
                    // The current Windows login is lowercased to match the nt values that
                    // VlozitUzivatele stores, which are lowercased as well.
                    sqlCmd.Parameters.AddWithValue("@nt", Environment.UserName.ToLower());
                    SqlDataReader cteni = sqlCmd.ExecuteReader();
                    while (cteni.Read())
                    {
                        Opravneni Uzivatel = new Opravneni();
                        // Here nt is copied as stored, while SelectOpravneniPodleUseku and
                        // SelectFiltrovaniUzivatele lowercase it.
                        Uzivatel.nt = cteni.GetValue(0).ToString();
                        Uzivatel.jmeno = cteni.GetValue(1).ToString();
                        Uzivatel.prijmeni = cteni.GetValue(2).ToString();
                        Uzivatel.oddeleni = cteni.GetValue(3).ToString();
                        Uzivatel.email = cteni.GetValue(4).ToString();
                        Uzivatel.role = cteni.GetInt32(5);
                        Uzivatel.idUseku = Convert.ToInt32(cteni.GetValue(6));
                        seznam.Add(Uzivatel);
                    }

                    sqlCmd.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    konekt.Close();
                }
            }
            return seznam;
        }


        /// <summary>
        /// Returns the record of the current Windows user within the configured unit.
        /// </summary>
        public static Opravneni SelectOpravneniPodleUseku()
        {
            string NT = Environment.UserName.ToLower();
            // This blank object is returned when no row matches or the query fails: null strings,
            // role 0 and idUseku 0.
            Opravneni Uzivatel = new Opravneni();

            string sqlString = "SELECT * FROM Opravneni WHERE nt = @nt AND idUseku = " + KompetencniMatice.Properties.Settings.Default.idUseku.ToString();
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    SqlCommand sqlCmd = new SqlCommand(sqlString, konekt);
                    sqlCmd.Parameters.AddWithValue("@nt", NT);
                    SqlDataReader cteni = sqlCmd.ExecuteReader();
                    // When several rows match, each read replaces the previous object, so the last
                    // row read is the one returned.
                    while (cteni.Read())
                    {
                        Uzivatel = new Opravneni();
                        Uzivatel.nt = cteni.GetValue(0).ToString().ToLower();
                        Uzivatel.jmeno = cteni.GetValue(1).ToString();
                        Uzivatel.prijmeni = cteni.GetValue(2).ToString();
                        Uzivatel.oddeleni = cteni.GetValue(3).ToString();
                        Uzivatel.email = cteni.GetValue(4).ToString();
                        Uzivatel.role = cteni.GetInt32(5);
                        Uzivatel.idUseku = Convert.ToInt32(cteni.GetValue(6));
                    }

                    sqlCmd.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    konekt.Close();
                }
                return Uzivatel;
            }
        }


        /// <summary>
        /// Runs the SQL text exactly as passed in. It must return the seven Opravneni columns in
        /// the order read below, or a read throws and the catch reports it.
        /// </summary>
        public static ObservableCollection<Opravneni> SelectFiltrovaniUzivatele(string sqlStr)
        {
            ObservableCollection<Opravneni> seznam = new ObservableCollection<Opravneni>();
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    SqlCommand sqlCmd = new SqlCommand(sqlStr, konekt);
                    SqlDataReader cteni = sqlCmd.ExecuteReader();
                    while (cteni.Read())
                    {
                        Opravneni Uzivatel = new Opravneni();
                        Uzivatel.nt = cteni.GetValue(0).ToString().ToLower();
                        Uzivatel.jmeno = cteni.GetValue(1).ToString();
                        Uzivatel.prijmeni = cteni.GetValue(2).ToString();
                        Uzivatel.oddeleni = cteni.GetValue(3).ToString();
                        Uzivatel.email = cteni.GetValue(4).ToString();
                        Uzivatel.role = cteni.GetInt32(5);
                        Uzivatel.idUseku = Convert.ToInt32(cteni.GetValue(6));
                        seznam.Add(Uzivatel);
                    }

                    sqlCmd.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    konekt.Close();
                }
            }
            return seznam;
        }

        public static bool VlozitUzivatele(Opravneni Uzivatel)
        {
            // An upsert in one batch. The UPDATE runs for the lowercased nt in the configured
            // unit, and only when @@ROWCOUNT is 0 is the row INSERTed, with the same parameters.
            string sqlString = "UPDATE Opravneni SET jmeno=@jmeno, prijmeni=@prijmeni, oddeleni=@oddeleni, email=@email, role=@role, idUseku=@idUseku WHERE nt = @nt AND idUseku = " + KompetencniMatice.Properties.Settings.Default.idUseku.ToString() + @" IF @@ROWCOUNT=0 INSERT INTO Opravneni (nt, jmeno, prijmeni, oddeleni, email, role, idUseku) VALUES (@nt, @jmeno, @prijmeni, @oddeleni, @email, @role, @idUseku)";
            // Stays true unless an exception is caught, so true means the batch ran, not that a
            // particular branch was taken.
            bool status = true;
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    SqlCommand sqlCmd = new SqlCommand(sqlString, konekt);
                    // A null nt makes ToLower throw inside the try, so the method reports it and
                    // returns false.
                    sqlCmd.Parameters.AddWithValue("@nt", Uzivatel.nt.ToLower());
                    sqlCmd.Parameters.AddWithValue("@jmeno", Uzivatel.jmeno);
                    sqlCmd.Parameters.AddWithValue("@prijmeni", Uzivatel.prijmeni);
                    sqlCmd.Parameters.AddWithValue("@oddeleni", Uzivatel.oddeleni);
                    sqlCmd.Parameters.AddWithValue("@email", Uzivatel.email);
                    sqlCmd.Parameters.AddWithValue("@role", Uzivatel.role);
                    // idUseku comes from the settings and not from Uzivatel.idUseku, so the row
                    // always lands in the configured unit whatever the object holds.
                    sqlCmd.Parameters.AddWithValue("@idUseku", KompetencniMatice.Properties.Settings.Default.idUseku);
                    sqlCmd.ExecuteNonQuery();
                    sqlCmd.Dispose();
                }
                catch (Exception ex)
                {
                    status = false;
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    konekt.Close();
                }
                return status;
            }
        }




        /// <summary>
        /// Changes only the role of the user with this nt in the configured unit. The affected row
        /// count is not checked, so a user who does not exist still gives true.
        /// </summary>
        public static bool EditaceUzivatele(Opravneni uzivatel)
        {
            bool status = true;
            string sqlString = "UPDATE Opravneni SET role=@role WHERE nt = @nt AND idUseku =" + KompetencniMatice.Properties.Settings.Default.idUseku.ToString();
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    SqlCommand sqlCmd = new SqlCommand(sqlString, konekt);
                    sqlCmd.Parameters.AddWithValue("@role", uzivatel.role);
                    sqlCmd.Parameters.AddWithValue("@nt", uzivatel.nt.ToLower());
                    sqlCmd.ExecuteNonQuery();
                    sqlCmd.Dispose();
                }
                catch (Exception ex)
                {
                    status = false;
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    konekt.Close();
                }
                return status;
            }
        }




        /// <summary>
        /// Deletes the user's row only within the configured unit, so rows with the same nt in
        /// other units stay. Returns true once the command completes, even if no row matched.
        /// </summary>
        public static bool SmazatUzivatele(string nt)
        {
            bool status = false;
            string sqlString = "DELETE Opravneni WHERE nt = @nt AND idUseku =" + KompetencniMatice.Properties.Settings.Default.idUseku.ToString();
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    //cmd smazat
                    SqlCommand sqlCmd = new SqlCommand(sqlString, konekt);
                    sqlCmd.Parameters.AddWithValue("@nt", nt.ToLower());
                    sqlCmd.ExecuteNonQuery();
                    sqlCmd.Dispose();
                    status = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                    status = false;
                }
                finally
                {
                    konekt.Close();
                }
            }
            return status;
        }




    }
}
