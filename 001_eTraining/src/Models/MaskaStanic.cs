/*
 * Loads, saves and deletes station masks for the section id held in application settings. Each
 * method opens its own SQL Server connection, which the using block disposes. SelectMasky fills a
 * bindable list, VlozitMasku updates or inserts one mask and returns it with its database id, and
 * SmazatMasku removes a mask together with the Stanice rows that point to it. Any exception is
 * shown in a message box and swallowed, so callers get an empty or partial list, an unchanged mask
 * or false instead of an error.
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
    /// Bindable mask record: nazev and seznamStanic raise change notifications, so a bound view
    /// refreshes when either is replaced.
    /// </summary>
    public class MaskaStanic : ViewModelBase
    {
        private string _nazev;

        public int id { get; set; }
        public int idUseku { get; set; }
        public string nazev { get { return _nazev; } set { if (_nazev == value)return; _nazev = value; OnPropertyChanged("nazev"); } }

        /// <summary>
        /// Stations of this mask; station rows are loaded by mask id through
        /// Stanice.SelectStaniceMasek.
        /// </summary>
        private ObservableCollection<Stanice> _seznamStanic;
        public ObservableCollection<Stanice> seznamStanic { get { return _seznamStanic; } set { if (_seznamStanic == value) return; _seznamStanic = value; OnPropertyChanged("seznamStanic"); } }

        public static ObservableCollection<MaskaStanic> SelectMasky()
        {
            ObservableCollection<MaskaStanic> seznam = new ObservableCollection<MaskaStanic>();

            // Only masks of the section stored in settings are read, so the result follows that
            // setting.
            string sqlStatemnet = @"SELECT * FROM MaskaStanic WHERE idUseku = " + Settings.Default.idUseku.ToString();

            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    SqlCommand cmd = new SqlCommand(sqlStatemnet, sqlConn);

                    SqlDataReader sqlReader = cmd.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        MaskaStanic maska = new MaskaStanic();

                        // Ordinals assume the column order id, name, section id. GetInt32 throws
                        // on NULL, which ends the loop; the rows already added are still returned.
                        maska.id = sqlReader.GetInt32(0);
                        maska.nazev = sqlReader.GetValue(1).ToString();
                        maska.idUseku = sqlReader.GetInt32(2);

                        seznam.Add(maska);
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

                return seznam;
            }
        }

        public static MaskaStanic VlozitMasku(MaskaStanic maska)
        {
            // One batch that updates by id and, when no row matched, inserts instead and selects
            // the new identity. For id 0 the UPDATE matches nothing, so the INSERT always runs.
            string sqlStatemnet = @"UPDATE MaskaStanic SET nazev=@nazev, idUseku=@idUseku WHERE id = " + maska.id.ToString() +
                                    " IF @@ROWCOUNT=0 INSERT INTO MaskaStanic (nazev, idUseku) VALUES (@nazev, @idUseku) SELECT SCOPE_IDENTITY();";

            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    SqlCommand cmd = new SqlCommand(sqlStatemnet, sqlConn);

                    cmd.Parameters.AddWithValue("@nazev", maska.nazev);
                    // The section written comes from settings, not from maska.idUseku.
                    cmd.Parameters.AddWithValue("@idUseku", Settings.Default.idUseku);


                    // Only a mask with id 0 reads the scalar, e.g. a mask inserted as row 15 comes
                    // back with id 15. A nonzero id that matches no row is inserted again, but its
                    // id on the object is not changed.
                    if (maska.id != 0) cmd.ExecuteNonQuery(); else maska.id = Convert.ToInt32(cmd.ExecuteScalar());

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

                return maska;
            }
        }

        public static bool SmazatMasku(int idMasky)
        {
            // Deletes the mask and then every station whose idMasky equals it, in one batch.
            string sqlStatemnet = @"DELETE FROM MaskaStanic WHERE id = " + idMasky.ToString() + 
                                    " DELETE FROM Stanice WHERE idMasky = " + idMasky.ToString();

            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    SqlCommand cmd = new SqlCommand(sqlStatemnet, sqlConn);

                    cmd.ExecuteNonQuery();

                    cmd.Dispose();
                }
                catch (Exception E)
                {
                    MessageBox.Show(E.Message, "Problém s připojením");
                    // False is returned only after an exception; deleting an id that does not
                    // exist still returns true.
                    return false;
                }
                finally
                {
                    sqlConn.Close();
                }

                return true;
            }
        }
    }
}
