/*
 * Loads Usek rows from SQL Server into plain objects that can be bound to lists. Each method opens
 * its own connection from ConnectionString.connectionString and reads columns by position. On any
 * error it shows the message in a MessageBox and returns what it has built so far, so callers
 * never see an exception. Positions follow the SELECT list; for SELECT * they follow the table's
 * column order.
 */
using Support;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;

namespace KompetencniMatice.Models
{
    /// <summary>
    /// The queries here fill id and nazev. Only the first two methods fill poznamka, and povoleno
    /// keeps its default false.
    /// </summary>
    public class Usek
    {
        public int id { get; set; }
        public string nazev { get; set; }
        public string poznamka { get; set; }
        public bool povoleno { get; set; }

        /// <summary>
        /// Returns all Usek rows in no defined order, because the query has no ORDER BY.
        /// </summary>
        public static ObservableCollection<Usek> SelectUseky()
        {
            ObservableCollection<Usek> listUseku = new ObservableCollection<Usek>();
            string sqlStr = "SELECT * FROM Usek";
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand command = new SqlCommand(sqlStr, conn);
                    SqlDataReader sqlDt = command.ExecuteReader();
                    while (sqlDt.Read())
                    {
                        Usek usek = new Usek();

                        // Positions 0 to 2 assume the table's first columns are id, nazev and
                        // poznamka. A NULL id makes GetInt32 throw, which ends the load with the
                        // message box and returns the rows read so far.
                        usek.id = sqlDt.GetInt32(0);
                        // ToString turns a database NULL into an empty string, not into null.
                        usek.nazev = sqlDt.GetValue(1).ToString();
                        usek.poznamka = sqlDt.GetValue(2).ToString();

                        listUseku.Add(usek);
                    }

                    command.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return listUseku;
        }

        /// <summary>
        /// Returns a fresh Usek with id 0 and null nazev when no row has the id, or when the query
        /// fails. Callers can recognise that case by the null name.
        /// </summary>
        public static Usek SelectUsekPodleID(int idUseku)
        {
            Usek usek = new Usek();
            string sqlStr = "SELECT * FROM Usek WHERE id = " + idUseku.ToString();
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand command = new SqlCommand(sqlStr, conn);
                    SqlDataReader sqlDt = command.ExecuteReader();
                    while (sqlDt.Read())
                    {
                        usek = new Usek();

                        usek.id = sqlDt.GetInt32(0);
                        usek.nazev = sqlDt.GetValue(1).ToString();
                        usek.poznamka = sqlDt.GetValue(2).ToString();
                    }

                    command.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return usek;
        }

        /// <summary>
        /// Returns the other Usek rows where employee idZam holds a Matice_Kompetence row. The path
        /// runs Usek → Matice_OblastVyroby → Matice_Pracoviste → Matice_Kompetence for that
        /// employee, and the Usek passed as current is excluded. DISTINCT keeps one row per Usek
        /// even when several competences lead to it. poznamka is not selected and stays null.
        /// </summary>
        public static ObservableCollection<Usek> SelectUsekyZam(int idZam, int idAktualnihoUseku)
        {
            ObservableCollection<Usek> listUseku = new ObservableCollection<Usek>();
            string sqlStr = "SELECT DISTINCT a.id, a.nazev FROM Usek as a " +
                "JOIN Matice_OblastVyroby AS b ON b.idUseku = a.id " +
                "JOIN Matice_Pracoviste AS c ON c.idOblasti = b.id " +
                "JOIN Matice_Kompetence AS d ON(d.idZam = " + idZam + " AND d.idPracoviste = c.id) " +
                "WHERE a.id != " + idAktualnihoUseku;
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand command = new SqlCommand(sqlStr, conn);
                    SqlDataReader sqlDt = command.ExecuteReader();
                    while (sqlDt.Read())
                    {
                        Usek usek = new Usek();

                        usek.id = sqlDt.GetInt32(0);
                        usek.nazev = sqlDt.GetValue(1).ToString();

                        listUseku.Add(usek);
                    }

                    command.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return listUseku;
        }
    }
}
