/*
 * Loads every job position, as id and name, from Matice_Pozice into a bindable list used to fill a
 * selection box. The copy constructor makes an independent editable copy of one position. A failed
 * query is shown in a message box and leaves the list empty or partial.
 */
using eTraining.ViewModels;
using Support;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;

namespace eTraining.Models
{
    public class Pozice : ViewModelBase
    {
        private string _nazev;

        public int id { get; set; }
        public string nazev { get { return _nazev; } set { if (_nazev == value) return; _nazev = value; OnPropertyChanged("nazev"); } }

        public Pozice()
        {

        }

        /// <summary>
        /// Copies id and name into a new object, so editing the copy leaves the source item in the
        /// shared list unchanged.
        /// </summary>
        public Pozice(Pozice pozice)
        {
            this.id = pozice.id;
            this.nazev = pozice.nazev;
        }

        public static ObservableCollection<Pozice> SelectPoziceProCB()
        {
            ObservableCollection<Pozice> seznam = new ObservableCollection<Pozice>();

            // No section filter or ordering is applied, so all positions come back in whatever
            // order the server returns them.
            string sqlStatemnet = @"SELECT id, nazev FROM Matice_Pozice";

            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    SqlCommand cmd = new SqlCommand(sqlStatemnet, sqlConn);

                    SqlDataReader sqlReader = cmd.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        Pozice pozice = new Pozice();

                        pozice.id = sqlReader.GetInt32(0);
                        pozice.nazev = sqlReader.GetValue(1).ToString();

                        seznam.Add(pozice);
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
