/*
 * Reads all production types from Matice_TypVyroby into a plain List. A failure shows a
 * MessageBox, and the list is then returned empty or partly filled.
 */
using Support;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows;

namespace KompetencniMatice.Models
{
    /// <summary>
    /// With no access modifier the class is internal, so it is visible only within this assembly.
    /// </summary>
    class TypVyroby
    {
        public int id { get; set; }
        public string nazev { get; set; }

        public static List<TypVyroby> SelectTypyVyroby()
        {
            List<TypVyroby> typy = new List<TypVyroby>();
            // Because of SELECT *, the reads depend on column 0 being the int id and column 1 the
            // name.
            string sqlStr = "SELECT * FROM Matice_TypVyroby";
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    SqlCommand sqlCmd = new SqlCommand(sqlStr, konekt);
                    SqlDataReader cteni = sqlCmd.ExecuteReader();
                    while (cteni.Read())
                    {
                        TypVyroby t = new TypVyroby();
                        t.id = cteni.GetInt32(0);
                        t.nazev = cteni.GetValue(1).ToString();
                        typy.Add(t);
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
            return typy;
        }
    }
}
