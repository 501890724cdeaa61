/*
 * Keeps the Matice_SmenovyModel table of shift models, each an int id and a name, in step with the
 * UI. Rows load into a bindable collection, a new name is inserted and gets its identity back, and
 * existing rows are renamed or deleted by id. Each call uses its own connection and turns any
 * exception into a MessageBox. Callers see an empty list or an id of 0, never an error.
 */
using KompetencniMatice.ViewModels;
using Support;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;

namespace KompetencniMatice.Models
{
    public class SmenovyModel : ViewModelBase
    {
        public SmenovyModel()
        {
        }

        /// <summary>
        /// Builds a separate object with the same id and nazev; editing it changes neither the
        /// source object nor the database.
        /// </summary>
        public SmenovyModel(SmenovyModel smena)
        {
            this.id = smena.id;
            this.nazev = smena.nazev;
        }

        /// <summary>
        /// id raises no notification and is 0 for a new object. VlozitSmenu returns the new id but
        /// does not assign it here.
        /// </summary>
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

        public static ObservableCollection<SmenovyModel> SelectSmenoveModelyProCB()
        {
            ObservableCollection<SmenovyModel> seznam = new ObservableCollection<SmenovyModel>();
            // Loads every shift model, with no filter and no ordering.
            string sqlStr = "SELECT id, nazev FROM Matice_SmenovyModel";
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    SqlCommand sqlCmd = new SqlCommand(sqlStr, konekt);
                    SqlDataReader cteni = sqlCmd.ExecuteReader();
                    while (cteni.Read())
                    {
                        SmenovyModel smenovyModel = new SmenovyModel();
                        smenovyModel.id = cteni.GetInt32(0);
                        smenovyModel.nazev = cteni.GetValue(1).ToString();
                        seznam.Add(smenovyModel);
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

        public static int VlozitSmenu(SmenovyModel smena)
        {
            // SCOPE_IDENTITY in the same batch yields the id of the row just inserted, and
            // Convert.ToInt32 turns its numeric result into an int. The initial 0 is returned when
            // the insert fails.
            string sqlString = "INSERT INTO Matice_SmenovyModel (nazev) VALUES (@nazev) SELECT SCOPE_IDENTITY();";
            int id = 0;
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    SqlCommand sqlCmd = new SqlCommand(sqlString, konekt);
                    sqlCmd.Parameters.AddWithValue("@nazev", smena.nazev);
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

        public static void UpravitSmenu(SmenovyModel smena)
        {
            // Renames the row whose id equals smena.id. An id that matches no row changes nothing,
            // and the void return gives the caller no result.
            string sqlString = "UPDATE Matice_SmenovyModel SET nazev=@nazev WHERE id = " + smena.id.ToString() + ";";
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    SqlCommand sqlCmd = new SqlCommand(sqlString, konekt);
                    sqlCmd.Parameters.AddWithValue("@nazev", smena.nazev);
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

        public static void SmazatSmenu(SmenovyModel smena)
        {
            // Removes the row by id. A failure is only shown to the user and never reaches the
            // caller.
            string sqlString = "DELETE Matice_SmenovyModel WHERE id = " + smena.id.ToString();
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
