/*
 * Loads the Matice_Trida classes, each with an id, a short name and a long name, into a bindable
 * list with a placeholder entry first. Errors go to a MessageBox.
 */
using Support;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;

namespace KompetencniMatice.Models
{
    public class Trida
    {
        public int id { get; set; }
        public string nazev{ get; set; }
        public string dlouhyNazev { get; set; }

        public static ObservableCollection<Trida> SelectTridyProCB()
        {
            ObservableCollection<Trida> seznam = new ObservableCollection<Trida>();
            // The placeholder has id 0, name "-" and a null dlouhyNazev. It is added before the
            // query, so the list holds it even when loading fails, and table rows follow it.
            seznam.Add(new Trida() { id=0,nazev="-"});
            string sqlStr = "SELECT id, nazev, dlouhyNazev FROM Matice_Trida";
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    SqlCommand sqlCmd = new SqlCommand(sqlStr, konekt);
                    SqlDataReader cteni = sqlCmd.ExecuteReader();
                    while (cteni.Read())
                    {
                        Trida trida = new Trida();
                        trida.id = cteni.GetInt32(0);
                        trida.nazev = cteni.GetValue(1).ToString();
                        trida.dlouhyNazev = cteni.GetValue(2).ToString();
                        seznam.Add(trida);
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
    }
}
