/*
 * Keeps the Matice_Pozice table of positions, each an int id and a name, in step with the UI. Rows
 * load into a bindable collection, a new name is inserted and its identity returned, and existing
 * rows are renamed or removed by the object's id. Each method uses its own connection and turns
 * any exception into a MessageBox. Callers therefore see only an empty list or an id of 0, and the
 * void methods report nothing at all.
 */
using KompetencniMatice.ViewModels;
using Support;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;

namespace KompetencniMatice.Models
{
    public class Pozice : ViewModelBase
    {
        public Pozice()
        {
        }

        /// <summary>
        /// The copy constructor gives a separate object with the same id and nazev. Later edits
        /// raise notifications on the copy only and leave the source unchanged.
        /// </summary>
        public Pozice(Pozice pozice)
        {
            this.id = pozice.id;
            this.nazev = pozice.nazev;
        }

        public int id { get; set; }
        private string _nazev;
        public string nazev
        {
            get { return _nazev; }
            set
            {
                if (_nazev == value)
                    return;
                _nazev = value;
                OnPropertyChanged("nazev");
            }
        }

        public static ObservableCollection<Pozice> SelectPoziceProCB()
        {
            //ZOBRAZENI POZIC

            ObservableCollection<Pozice> seznam = new ObservableCollection<Pozice>();
            // There is no ORDER BY, so rows come in whatever order the server returns them.
            string sqlStr = "SELECT id, nazev FROM Matice_Pozice";
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    SqlCommand sqlCmd = new SqlCommand(sqlStr, konekt);
                    SqlDataReader cteni = sqlCmd.ExecuteReader();
                    while (cteni.Read())
                    {
                        Pozice pozice = new Pozice();
                        pozice.id = cteni.GetInt32(0);
                        pozice.nazev = cteni.GetValue(1).ToString();
                        seznam.Add(pozice);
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

        public static int VlozitPozici(Pozice pozice)
        {
            // The INSERT and SELECT SCOPE_IDENTITY run in one batch, so ExecuteScalar returns this
            // row's identity. That value is numeric, hence Convert.ToInt32. id stays 0 if anything
            // fails.
            string sqlString = "INSERT INTO Matice_Pozice (nazev) VALUES (@nazev) SELECT SCOPE_IDENTITY();";
            int id = 0;
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    SqlCommand sqlCmd = new SqlCommand(sqlString, konekt);
                    sqlCmd.Parameters.AddWithValue("@nazev", pozice.nazev);
                    id = Convert.ToInt32(sqlCmd.ExecuteScalar());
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
                return id;
            }
        }

        public static void UpravitPozici(Pozice pozice)
        {
            // The id is written into the SQL as text, while nazev is passed as a parameter. An id
            // that matches no row updates nothing and gives no sign of it.
            string sqlString = "UPDATE Matice_Pozice SET nazev=@nazev WHERE id = " + pozice.id.ToString() + ";";
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    SqlCommand sqlCmd = new SqlCommand(sqlString, konekt);
                    sqlCmd.Parameters.AddWithValue("@nazev", pozice.nazev);
                    sqlCmd.ExecuteNonQuery();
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
        }

        public static void SmazatPozici(Pozice pozice)
        {
            // A failed delete shows up only as a message box, and the method returns nothing
            // either way.
            string sqlString = "DELETE Matice_Pozice WHERE id = " + pozice.id.ToString();
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    SqlCommand sqlCmd = new SqlCommand(sqlString, konekt);
                    sqlCmd.ExecuteNonQuery();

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
        }

    }
}
