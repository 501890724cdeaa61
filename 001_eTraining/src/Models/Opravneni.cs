/*
 * Reads and writes user permission rows keyed by a login name (nt) and a section id. Each reader
 * maps the seven columns of a row into a bindable Opravneni. Several queries are scoped to the
 * section id in settings, and those keyed by the current user take the Windows user name in lower
 * case. Writers lowercase nt before binding it and take the section from settings, so stored keys
 * line up with those lookups. Errors are shown in a message box and produce an empty list, a blank
 * object or false.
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
    /// <summary>
    /// Bindable permission record; every property except idUseku raises change notifications.
    /// </summary>
    public class Opravneni : ViewModelBase
    {
        private string _nt;
        private int _role;
        private string _jmeno;
        private string _prijmeni;
        private string _oddeleni;
        private string _email;

        public int idUseku { get; set; }
        public string nt { get { return _nt; } set { if (_nt == value)return; _nt = value; OnPropertyChanged("nt"); } }
        public int role { get { return _role; } set { if (_role == value) return; _role = value; OnPropertyChanged("role"); } }
        /// <summary>
        /// Setting jmeno or prijmeni also notifies zobrazeneJmeno, because that value is built from
        /// both.
        /// </summary>
        public string jmeno { get { return _jmeno; } set { if (_jmeno == value) return; _jmeno = value; OnPropertyChanged("jmeno"); OnPropertyChanged("zobrazeneJmeno"); } }
        public string prijmeni { get { return _prijmeni; } set { if (_prijmeni == value) return; _prijmeni = value; OnPropertyChanged("prijmeni"); OnPropertyChanged("zobrazeneJmeno"); } }
        public string oddeleni { get { return _oddeleni; } set { if (_oddeleni == value) return; _oddeleni = value; OnPropertyChanged("oddeleni"); } }
        public string email { get { return _email; } set { if (_email == value) return; _email = value; OnPropertyChanged("email"); } }
        /// <summary>
        /// Surname first, then first name, e.g. prijmeni "B" and jmeno "A" give "B A".
        /// </summary>
        public string zobrazeneJmeno { get { return prijmeni + " " + jmeno; }
            // The setter ignores the value and only raises the notification, which makes a bound
            // view re-read the computed name.
            set { OnPropertyChanged("zobrazeneJmeno"); }
        }

        /// <summary>
        /// Returns all users of the section stored in settings.
        /// </summary>
        public static ObservableCollection<Opravneni> SelectUzivatele()
        {
            ObservableCollection<Opravneni> seznam = new ObservableCollection<Opravneni>();

            string sqlStatemnet = @"SELECT * FROM Opravneni WHERE idUseku =" + Settings.Default.idUseku.ToString();

            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    SqlCommand cmd = new SqlCommand(sqlStatemnet, sqlConn);

                    SqlDataReader sqlReader = cmd.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        Opravneni uzivatel = new Opravneni();

                        // Column order is nt, jmeno, prijmeni, oddeleni, email, role, idUseku.
                        // Convert.ToInt32 lets idUseku be read from any numeric column type.
                        uzivatel.nt = (sqlReader.GetValue(0)).ToString();
                        uzivatel.jmeno = sqlReader.GetValue(1).ToString();
                        uzivatel.prijmeni = sqlReader.GetValue(2).ToString();
                        uzivatel.oddeleni = sqlReader.GetValue(3).ToString();
                        uzivatel.email = sqlReader.GetValue(4).ToString();
                        uzivatel.role = sqlReader.GetInt32(5);
                        uzivatel.idUseku = Convert.ToInt32(sqlReader.GetValue(6));

                        seznam.Add(uzivatel);
                    }

                    cmd.Dispose();
                }
                catch (Exception E)
                {
                    MessageBox.Show(E.Message, "Problém s připojením");
                }
                finally
                {
                    sqlConn.Close();
                }
            }

            return seznam;
        }

        /// <summary>
        /// Rows for the current Windows login in every section, one per section it has a row in.
        /// The name is lowercased before it is compared.
        /// </summary>
        public static ObservableCollection<Opravneni> SelectUzivatelePodleNT()
        {
            ObservableCollection<Opravneni> seznam = new ObservableCollection<Opravneni>();

            string sqlStatemnet = @"SELECT * FROM Opravneni WHERE nt = @nt";

            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    SqlCommand cmd = new SqlCommand(sqlStatemnet, sqlConn);

                    cmd.Parameters.AddWithValue("@nt", Environment.UserName.ToLower());

                    SqlDataReader sqlReader = cmd.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        Opravneni uzivatel = new Opravneni();

                        uzivatel.nt = (sqlReader.GetValue(0)).ToString();
                        uzivatel.jmeno = sqlReader.GetValue(1).ToString();
                        uzivatel.prijmeni = sqlReader.GetValue(2).ToString();
                        uzivatel.oddeleni = sqlReader.GetValue(3).ToString();
                        uzivatel.email = sqlReader.GetValue(4).ToString();
                        uzivatel.role = sqlReader.GetInt32(5);
                        uzivatel.idUseku = Convert.ToInt32(sqlReader.GetValue(6));

                        seznam.Add(uzivatel);
                    }

                    cmd.Dispose();
                }
                catch (Exception E)
                {
                    MessageBox.Show(E.Message, "Problém s připojením");
                }
                finally
                {
                    sqlConn.Close();
                }
            }

            return seznam;
        }

        /// <summary>
        /// Looks up the current login in the settings section only. The object created up front is
        /// returned when no row matches, with role 0 and null strings. If several rows match, the
        /// last one read wins.
        /// </summary>
        public static Opravneni SelectOpravneniPodleUseku()
        {
            string ntUzivatele = Environment.UserName.ToLower();
            Opravneni uzivatel = new Opravneni();

            string sqlStatemnet = @"SELECT * FROM Opravneni WHERE nt = @nt AND idUseku = " + Settings.Default.idUseku.ToString();

            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    SqlCommand cmd = new SqlCommand(sqlStatemnet, sqlConn);

                    cmd.Parameters.AddWithValue("@nt", ntUzivatele);

                    SqlDataReader sqlReader = cmd.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        uzivatel = new Opravneni();

                        // nt is lowercased when read, so the object matches the lowered key used
                        // by the writers.
                        uzivatel.nt = (sqlReader.GetValue(0)).ToString().ToLower();
                        uzivatel.jmeno = sqlReader.GetValue(1).ToString();
                        uzivatel.prijmeni = sqlReader.GetValue(2).ToString();
                        uzivatel.oddeleni = sqlReader.GetValue(3).ToString();
                        uzivatel.email = sqlReader.GetValue(4).ToString();
                        uzivatel.role = sqlReader.GetInt32(5);
                        uzivatel.idUseku = Convert.ToInt32(sqlReader.GetValue(6));
                    }

                    cmd.Dispose();
                }
                catch (Exception E)
                {
                    MessageBox.Show(E.Message, "Problém s připojením");
                }
                finally
                {
                    sqlConn.Close();
                }

                return uzivatel;
            }
        }

        /// <summary>
        /// Runs the supplied SQL text unchanged. It must return the same seven columns in the same
        /// order as the Opravneni table, because they are mapped by position.
        /// </summary>
        public static ObservableCollection<Opravneni> SelectFiltrovaniUzivatele(string sqlStr)
        {
            ObservableCollection<Opravneni> seznam = new ObservableCollection<Opravneni>();

            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    SqlCommand cmd = new SqlCommand(sqlStr, sqlConn);

                    SqlDataReader sqlReader = cmd.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        Opravneni uzivatel = new Opravneni();

                        uzivatel.nt = (sqlReader.GetValue(0)).ToString().ToLower();
                        uzivatel.jmeno = sqlReader.GetValue(1).ToString();
                        uzivatel.prijmeni = sqlReader.GetValue(2).ToString();
                        uzivatel.oddeleni = sqlReader.GetValue(3).ToString();
                        uzivatel.email = sqlReader.GetValue(4).ToString();
                        uzivatel.role = sqlReader.GetInt32(5);
                        uzivatel.idUseku = Convert.ToInt32(sqlReader.GetValue(6));

                        seznam.Add(uzivatel);
                    }

                    cmd.Dispose();
                }
                catch (Exception E)
                {
                    MessageBox.Show(E.Message, "Problém s připojením");
                }
                finally
                {
                    sqlConn.Close();
                }
            }

            return seznam;
        }

        public static bool VlozitUzivatele(Opravneni Uzivatel)
        {
            // Update-or-insert keyed by login plus the settings section. A login with no row in
            // this section gets a new one, so one login can hold a separate row and role in each
            // section.
            string sqlStatemnet = @"UPDATE Opravneni SET jmeno=@jmeno, prijmeni=@prijmeni, oddeleni=@oddeleni, email=@email, role=@role, idUseku=@idUseku " +
                                   "WHERE nt = @nt AND idUseku = " + Settings.Default.idUseku.ToString() +
                                   " IF @@ROWCOUNT=0 INSERT INTO Opravneni " +
                                   "(nt, jmeno, prijmeni, oddeleni, email, role, idUseku) VALUES (@nt, @jmeno, @prijmeni, @oddeleni, @email, @role, @idUseku)";

            bool vysledek = true;

            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    SqlCommand cmd = new SqlCommand(sqlStatemnet, sqlConn);

                    // Lowercasing keeps stored keys equal to the lowered Windows user name used in
                    // lookups. A null nt throws here; the exception is caught and false is
                    // returned.
                    cmd.Parameters.AddWithValue("@nt", Uzivatel.nt.ToLower());
                    cmd.Parameters.AddWithValue("@jmeno", Uzivatel.jmeno);
                    cmd.Parameters.AddWithValue("@prijmeni", Uzivatel.prijmeni);
                    cmd.Parameters.AddWithValue("@oddeleni", Uzivatel.oddeleni);
                    cmd.Parameters.AddWithValue("@email", Uzivatel.email);
                    cmd.Parameters.AddWithValue("@role", Uzivatel.role);
                    cmd.Parameters.AddWithValue("@idUseku", Settings.Default.idUseku);

                    cmd.ExecuteNonQuery();

                    cmd.Dispose();
                }
                catch (Exception E)
                {
                    vysledek = false;
                    MessageBox.Show(E.Message, "Problém s připojením");
                }
                finally
                {
                    sqlConn.Close();
                }

                return vysledek;
            }
        }

        /// <summary>
        /// Changes only the role of the login within the settings section and leaves the other
        /// columns untouched. Returns true even when no row matched.
        /// </summary>
        public static bool EditaceUzivatele(Opravneni uzivatel)
        {
            bool vysledek = true;

            string sqlStatemnet = @"UPDATE Opravneni SET " +
                                        "role=@role " +
                                   "WHERE nt = @nt AND idUseku =" + Settings.Default.idUseku.ToString();

            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    SqlCommand cmd = new SqlCommand(sqlStatemnet, sqlConn);

                    cmd.Parameters.AddWithValue("@role", uzivatel.role);
                    cmd.Parameters.AddWithValue("@nt", uzivatel.nt.ToLower());

                    cmd.ExecuteNonQuery();

                    cmd.Dispose();
                }
                catch (Exception E)
                {
                    vysledek = false;
                    MessageBox.Show(E.Message, "Problém s připojením");
                }
                finally
                {
                    sqlConn.Close();
                }

                return vysledek;
            }
        }

        /// <summary>
        /// Removes the login only from the settings section; rows in other sections stay. Returns
        /// true whenever no exception occurs, even if nothing was deleted.
        /// </summary>
        public static bool SmazatUzivatele(string nt)
        {
            bool smazano = false;

            string sqlStatemnet = @"DELETE Opravneni WHERE nt = @nt AND idUseku =" + Settings.Default.idUseku.ToString();

            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    SqlCommand cmd = new SqlCommand(sqlStatemnet, sqlConn);

                    cmd.Parameters.AddWithValue("@nt", nt.ToLower());

                    cmd.ExecuteNonQuery();

                    cmd.Dispose();

                    smazano = true;
                }
                catch (Exception E)
                {
                    MessageBox.Show(E.Message, "Problém s připojením");
                    smazano = false;
                }
                finally
                {
                    sqlConn.Close();
                }
            }

            return smazano;
        }
    }
}
