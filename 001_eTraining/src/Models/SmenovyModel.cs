/*
 * Loads every shift model, as id and name, from Matice_SmenovyModel into a bindable list used to
 * fill a selection box. The copy constructor makes an independent editable copy of one model. A
 * failed query is shown in a message box and leaves the list empty or partial.
 */
using eTraining.ViewModels;
using Support;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;

namespace eTraining.Models
{
    public class SmenovyModel : ViewModelBase
    {
        private string _nazev;

        public int id { get; set; }
        public string nazev { get { return _nazev; } set { if (_nazev == value) return; _nazev = value; OnPropertyChanged("nazev"); } }

        public SmenovyModel()
        {

        }

        /// <summary>
        /// Copies id and name into a new object, so changing the copy does not alter the item held
        /// in the loaded list.
        /// </summary>
        public SmenovyModel(SmenovyModel smena)
        {
            this.id = smena.id;
            this.nazev = smena.nazev;
        }

        public static ObservableCollection<SmenovyModel> SelectSmenoveModelyProCB()
        {
            ObservableCollection<SmenovyModel> seznam = new ObservableCollection<SmenovyModel>();

            // No filter or ordering is applied, so all shift models come back in whatever order
            // the server returns them.
            string sqlStatemnet = @"SELECT id, nazev FROM Matice_SmenovyModel";

            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    SqlCommand cmd = new SqlCommand(sqlStatemnet, sqlConn);

                    SqlDataReader sqlReader = cmd.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        SmenovyModel smena = new SmenovyModel();

                        smena.id = sqlReader.GetInt32(0);
                        smena.nazev = sqlReader.GetValue(1).ToString();

                        seznam.Add(smena);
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
    }
}
