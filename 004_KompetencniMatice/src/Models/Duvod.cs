/*
 * Maps rows of the Inzerat_Duvod table to Duvod objects that raise change notifications, and
 * provides static methods to read, insert, update and delete those rows. Each static method opens
 * its own connection from ConnectionString.connectionString, runs one SQL command and closes the
 * connection in a finally block, so no connection state is shared between calls. Any exception
 * inside a call is shown in a message box instead of propagating. Callers then get an empty or
 * partly filled collection, or zero from the insert. The three select methods differ only in how
 * they filter and fill nabidka.
 */
using Support;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using KompetencniMatice.ViewModels;

namespace KompetencniMatice.Models
{
    public class Duvod : ViewModelBase
    {
        /// <summary>
        /// Holds the row's identity value; VlozitDuvod returns the new id but does not write it
        /// back here, so the caller has to assign it.
        /// </summary>
        public int id { get; set; }

        private string _duvod;
        public string duvod
        {
            get { return _duvod; }
            set
            {
                // Returning early on an equal value means assigning the same text twice raises
                // only one OnPropertyChanged call.
                if (_duvod == value) return;
                _duvod = value;
                OnPropertyChanged("duvod");
            }
        }

        private bool _nabidka;
        public bool nabidka
        {
            get { return _nabidka; }
            set
            {
                // Same guard as for duvod: setting true on an object that already holds true
                // raises no notification.
                if (_nabidka == value) return;
                _nabidka = value;
                OnPropertyChanged("nabidka");
            }
        }
        public Duvod() { }

        /// <summary>
        /// Copies all three values into a new object, so the copy can be edited without changing
        /// the original's properties.
        /// </summary>
        public Duvod(Duvod duvod)
        {
            this.id = duvod.id;
            this.duvod = duvod.duvod;
            this.nabidka = duvod.nabidka;
        }

        /// <summary>
        /// Procedura napläní ObsevableCollection duvody (z BD)  
        /// </summary>
        public static ObservableCollection<Duvod> SelectDuvody()
        {
            ObservableCollection<Duvod> duvody = new ObservableCollection<Duvod>();

            // Columns are read by position, so this select list must stay in the order id, duvod,
            // nabidka to match GetInt32(0), GetValue(1) and GetBoolean(2).
            string cmdString = "SELECT id, duvod, nabidka FROM Inzerat_Duvod";

            using (SqlConnection con = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    con.Open();
                    SqlCommand cmd = new SqlCommand(cmdString, con);
                    SqlDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        Duvod duvod = new Duvod();
                        duvod.id = reader.GetInt32(0);
                        // GetValue(1).ToString() turns a database NULL into an empty string
                        // instead of throwing as GetString would.
                        duvod.duvod = reader.GetValue(1).ToString();
                        // GetBoolean throws on a NULL value; the loop then stops and the rows
                        // already added stay in the returned collection.
                        duvod.nabidka = reader.GetBoolean(2);

                        duvody.Add(duvod);
                    }
                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    // The exception is shown and swallowed, so execution continues to the return
                    // with whatever was collected before the failure.
                    System.Windows.MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    con.Close();
                }
            }
            return duvody;
        }
        /// <summary>
        /// Procedura napläní ObsevableCollection duvody (z BD)  
        /// </summary>
        public static ObservableCollection<Duvod> SelectDuvodyNabidky()
        {
            ObservableCollection<Duvod> duvody = new ObservableCollection<Duvod>();

            // Only rows with nabidka = 1 are selected, so that column is not read and nabidka is
            // set to true for every object.
            string cmdString = "SELECT id, duvod FROM Inzerat_Duvod WHERE nabidka = 1";

            using (SqlConnection con = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    con.Open();
                    SqlCommand cmd = new SqlCommand(cmdString, con);
                    SqlDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        Duvod duvod = new Duvod();
                        duvod.id = reader.GetInt32(0);
                        duvod.duvod = reader.GetValue(1).ToString();
                        duvod.nabidka = true;

                        duvody.Add(duvod);
                    }
                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    con.Close();
                }
            }
            return duvody;
        }

        /// <summary>
        /// Procedura napläní ObsevableCollection duvody (z BD)  
        /// </summary>
        public static ObservableCollection<Duvod> SelectDuvodyPoptavky()
        {
            ObservableCollection<Duvod> duvody = new ObservableCollection<Duvod>();

            // Mirror of SelectDuvodyNabidky: only rows with nabidka = 0 are read, and nabidka is
            // set to false without reading it.
            string cmdString = "SELECT id, duvod FROM Inzerat_Duvod WHERE nabidka = 0";

            using (SqlConnection con = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    con.Open();
                    SqlCommand cmd = new SqlCommand(cmdString, con);
                    SqlDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        Duvod duvod = new Duvod();
                        duvod.id = reader.GetInt32(0);
                        duvod.duvod = reader.GetValue(1).ToString();
                        duvod.nabidka = false;

                        duvody.Add(duvod);
                    }
                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    con.Close();
                }
            }
            return duvody;
        }

        /// <summary>
        /// Metoda, která do databáze vloží nový důvod
        /// </summary>
        public static int VlozitDuvod(Duvod duvod)
        {
            // SCOPE_IDENTITY() in the same batch returns the id generated by this INSERT;
            // ExecuteScalar yields it as a decimal, which is why it goes through Convert.ToInt32.
            string cmdString = "INSERT INTO Inzerat_Duvod (duvod, nabidka) VALUES (@duvod, @nabidka) SELECT SCOPE_IDENTITY();";
            // Stays zero if opening the connection, the insert or the conversion throws, because
            // the assignment from ExecuteScalar is then skipped.
            int vracenaHodnota = 0;

            using (SqlConnection con = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    con.Open();
                    SqlCommand cmd = new SqlCommand(cmdString, con);

                    cmd.Parameters.AddWithValue("@duvod", duvod.duvod);
                    // A bool parameter is sent as a bit, so true is stored as 1 and matches the
                    // nabidka = 1 filter used by SelectDuvodyNabidky.
                    cmd.Parameters.AddWithValue("@nabidka", duvod.nabidka);

                    vracenaHodnota = Convert.ToInt32(cmd.ExecuteScalar());

                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    con.Close();
                }
                return vracenaHodnota;
            }
        }

        /// <summary>
        /// Metoda pro úpravu důvodu v databázi (měnit se může jen název důvodu a to je to jediné o co uživapel daného důvodu přijde)
        /// </summary>
        public static void UpravitDuvod(Duvod duvod)
        {
            // Only the duvod text is written; a changed nabidka on the passed object is not saved,
            // and the row is found by id alone.
            string cmdString = "UPDATE Inzerat_Duvod SET duvod=@duvod WHERE id = @id;";

            using (SqlConnection con = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    con.Open();
                    SqlCommand cmd = new SqlCommand(cmdString, con);

                    cmd.Parameters.AddWithValue("@duvod", duvod.duvod);
                    cmd.Parameters.AddWithValue("@id", duvod.id);
                    // If no row has the given id, the UPDATE affects zero rows and no error is
                    // raised, so nothing tells the caller.
                    cmd.ExecuteNonQuery();

                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// Metoda, která smaže daný důvo z databáze
        /// </summary>
        public static void SmazatDuvod(Duvod duvod)
        {
            // The row is matched only by id; the other properties of the argument play no part,
            // and an unknown id deletes nothing without an error.
            string cmdString = "DELETE Inzerat_Duvod WHERE id = @id";

            using (SqlConnection con = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    con.Open();
                    SqlCommand cmd = new SqlCommand(cmdString, con);
                    cmd.Parameters.AddWithValue("@id", duvod.id);
                    cmd.ExecuteNonQuery();

                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    con.Close();
                }
            }
        }
    }
}
