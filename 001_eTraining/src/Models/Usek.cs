/*
 * Reads section records from the Usek table. SelectUseky and SelectUsekPodleID map the first
 * eleven columns by position. SelectUsekyPodleNT lists the sections a login holds permission rows
 * in, each with its count of active employees. Three helpers return a single text column for the
 * section id held in settings. On error a message box is shown and the empty default is returned.
 */
using Support;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;

namespace eTraining.Models
{
    public class Usek
    {
        public int id { get; set; }
        public string nazev { get; set; }
        public string poznamka { get; set; }
        public string zaskolovaciInstrukce { get; set; }
        public string priruckyMA { get; set; }
        public string manual { get; set; }
        public bool povoleno { get; set; }
        public bool nastupniPokyny { get; set; }
        public bool proskoleniStanic { get; set; }
        public bool pravidla { get; set; }
        public bool vyhodnoceni { get; set; }
        public bool kontrolaSkoliteleStanice { get; set; }
        /// <summary>
        /// pocetZam is filled only by SelectUsekyPodleNT.
        /// </summary>
        public int pocetZam { get; set; }
        public int pocetZaskoleni { get; set; }

        public static ObservableCollection<Usek> SelectUseky()
        {
            ObservableCollection<Usek> seznam = new ObservableCollection<Usek>();

            string sqlStatemnet = @"SELECT * FROM Usek";

            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    SqlCommand cmd = new SqlCommand(sqlStatemnet, sqlConn);

                    SqlDataReader sqlReader = cmd.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        Usek usek = new Usek();

                        // Column order is id, nazev, poznamka, zaskolovaciInstrukce, priruckyMA,
                        // four flags, manual, kontrolaSkoliteleStanice. GetBoolean throws on NULL,
                        // which ends the loop and keeps the rows already read.
                        usek.id = sqlReader.GetInt32(0);
                        usek.nazev = sqlReader.GetValue(1).ToString();
                        usek.poznamka = sqlReader.GetValue(2).ToString();
                        usek.zaskolovaciInstrukce = sqlReader.GetValue(3).ToString();
                        usek.priruckyMA = sqlReader.GetValue(4).ToString();
                        usek.nastupniPokyny = sqlReader.GetBoolean(5);
                        usek.proskoleniStanic = sqlReader.GetBoolean(6);
                        usek.pravidla = sqlReader.GetBoolean(7);
                        usek.vyhodnoceni = sqlReader.GetBoolean(8);
                        usek.manual = sqlReader.GetValue(9).ToString();
                        usek.kontrolaSkoliteleStanice = sqlReader.GetBoolean(10);

                        seznam.Add(usek);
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

        public static Usek SelectUsekPodleID(int idUseku)
        {
            // Returned unchanged when no row matches: id 0, null strings and all flags false.
            Usek usek = new Usek();

            string sqlStatemnet = @"SELECT * FROM Usek WHERE id = " + idUseku.ToString();

            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    SqlCommand cmd = new SqlCommand(sqlStatemnet, sqlConn);

                    SqlDataReader sqlReader = cmd.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        usek = new Usek();

                        usek.id = sqlReader.GetInt32(0);
                        usek.nazev = sqlReader.GetValue(1).ToString();
                        usek.poznamka = sqlReader.GetValue(2).ToString();
                        usek.zaskolovaciInstrukce = sqlReader.GetValue(3).ToString();
                        usek.priruckyMA = sqlReader.GetValue(4).ToString();
                        usek.nastupniPokyny = sqlReader.GetBoolean(5);
                        usek.proskoleniStanic = sqlReader.GetBoolean(6);
                        usek.pravidla = sqlReader.GetBoolean(7);
                        usek.vyhodnoceni = sqlReader.GetBoolean(8);
                        usek.manual = sqlReader.GetValue(9).ToString();
                        usek.kontrolaSkoliteleStanice = sqlReader.GetBoolean(10);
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

            return usek;
        }

        /// <summary>
        /// Both joins are inner, so a section appears only if the login has an Opravneni row there
        /// and at least one active employee, which makes pocetZam at least 1.
        /// </summary>
        public static ObservableCollection<Usek> SelectUsekyPodleNT(string ntUser)
        {
            ObservableCollection<Usek> seznam = new ObservableCollection<Usek>();
            Usek usek;

            string sqlStatemnet = @"SELECT a.id, a.nazev, a.poznamka, a.zaskolovaciInstrukce, a.priruckyMA, a.nastupniPokyny, a.proskoleniStanic, a.pravidla, a.vyhodnoceni, a.manual, COUNT(c.id) " +
                                  "FROM Usek AS a JOIN Opravneni AS b ON a.id = b.idUseku JOIN Zamestnanec AS c ON c.idUseku = a.id " +
                                  "WHERE b.nt = @nt AND c.aktivni = 1 " +
                                  "GROUP BY a.id, a.nazev, a.poznamka, a.zaskolovaciInstrukce, a.priruckyMA, a.nastupniPokyny, a.proskoleniStanic, a.pravidla, a.vyhodnoceni, a.manual";

            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    SqlCommand cmd = new SqlCommand(sqlStatemnet, sqlConn);

                    // A null login is sent as an empty string.
                    cmd.Parameters.AddWithValue("@nt", ntUser ?? "");

                    SqlDataReader sqlReader = cmd.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        usek = new Usek();

                        usek.id = sqlReader.GetInt32(0);
                        usek.nazev = sqlReader.GetValue(1).ToString();
                        usek.poznamka = sqlReader.GetValue(2).ToString();
                        usek.zaskolovaciInstrukce = sqlReader.GetValue(3).ToString();
                        usek.priruckyMA = sqlReader.GetValue(4).ToString();
                        usek.nastupniPokyny = sqlReader.GetBoolean(5);
                        usek.proskoleniStanic = sqlReader.GetBoolean(6);
                        usek.pravidla = sqlReader.GetBoolean(7);
                        usek.vyhodnoceni = sqlReader.GetBoolean(8);
                        usek.manual = sqlReader.GetValue(9).ToString();
                        // Column 10 is the COUNT; kontrolaSkoliteleStanice is not selected here,
                        // so it stays false.
                        usek.pocetZam = sqlReader.GetInt32(10);

                        seznam.Add(usek);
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
        /// Returns the zaskolovaciInstrukce text of the settings section, or "" when no row matches
        /// or the query fails.
        /// </summary>
        public static string SelectZaskolovaciInstrukcePath()
        {
            string cestaInstrukce = "";

            string sqlStatemnet = @"SELECT zaskolovaciInstrukce FROM Usek WHERE id = " + Properties.Settings.Default.idUseku.ToString();

            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    SqlCommand cmd = new SqlCommand(sqlStatemnet, sqlConn);

                    SqlDataReader sqlReader = cmd.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        cestaInstrukce = sqlReader.GetValue(0).ToString();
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

            return cestaInstrukce;
        }

        /// <summary>
        /// Returns the priruckyMA text of the settings section, or "" when no row matches or the
        /// query fails.
        /// </summary>
        public static string SelectPriruckyMAPath()
        {
            string cestaMA = "";

            string sqlStatemnet = @"SELECT priruckyMA FROM Usek WHERE id = " + Properties.Settings.Default.idUseku.ToString();

            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    SqlCommand cmd = new SqlCommand(sqlStatemnet, sqlConn);

                    SqlDataReader sqlReader = cmd.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        cestaMA = sqlReader.GetValue(0).ToString();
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

            return cestaMA;
        }

        /// <summary>
        /// Returns the manual text of the settings section, or "" when no row matches or the query
        /// fails.
        /// </summary>
        public static string SelecManualPath()
        {
            string cestaManual = "";

            string sqlStatemnet = @"SELECT manual FROM Usek WHERE id = " + Properties.Settings.Default.idUseku.ToString();

            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    SqlCommand cmd = new SqlCommand(sqlStatemnet, sqlConn);

                    SqlDataReader sqlReader = cmd.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        cestaManual = sqlReader.GetValue(0).ToString();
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

            return cestaManual;
        }
    }
}
