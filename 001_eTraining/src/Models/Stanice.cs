/*
 * Loads, saves and deletes the stations that belong to station masks. SelectStaniceMasek builds
 * one IN query from the ids of the given masks. VlozitStanice upserts each station of one mask,
 * and SmazatStanice deletes each given station, both reusing a single open connection. No
 * transaction is used, so when a statement fails midway the earlier statements stay applied and
 * the later ones are skipped.
 */
using Support;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;

namespace eTraining.Models
{
    /// <summary>
    /// Plain station record without change notification; idMasky is the id of the owning
    /// MaskaStanic.
    /// </summary>
    public class Stanice
    {
        public int id { get; set; }
        public string nazev { get; set; }
        public int idMasky { get; set; }

        public static ObservableCollection<Stanice> SelectStaniceMasek(ObservableCollection<MaskaStanic> seznamMasek)
        {
            ObservableCollection<Stanice> seznam = new ObservableCollection<Stanice>();

            // An empty IN () list is not valid SQL, so null or empty input returns an empty list
            // without querying.
            if (seznamMasek == null || seznamMasek.Count == 0) return seznam;

            string sqlStatemnet = @"SELECT * FROM Stanice WHERE  idMasky IN (";
            
            foreach (var item in seznamMasek)
            {
                // Each mask id is quoted and followed by a comma.
                sqlStatemnet += "'" + item.id.ToString() + "',";
            }

            // Drops the trailing comma, e.g. "IN ('3','7'," becomes "IN ('3','7'" before " ) ORDER
            // BY nazev" closes the list.
            sqlStatemnet = sqlStatemnet.Remove(sqlStatemnet.Length - 1);

            sqlStatemnet += " ) ORDER BY nazev";

            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    SqlCommand cmd = new SqlCommand(sqlStatemnet, sqlConn);

                    SqlDataReader sqlReader = cmd.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        Stanice stanice = new Stanice();

                        // Ordinals assume the column order id, nazev, idMasky.
                        stanice.id = sqlReader.GetInt32(0);
                        stanice.nazev = sqlReader.GetValue(1).ToString();
                        stanice.idMasky = sqlReader.GetInt32(2);

                        seznam.Add(stanice);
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
        /// Every station is saved under the idMasky argument, whatever its own idMasky property
        /// holds; that property is not updated on the object. The same collection is returned with
        /// the new ids filled in.
        /// </summary>
        public static ObservableCollection<Stanice> VlozitStanice(ObservableCollection<Stanice> seznam, int idMasky)
        {
            string sqlStatement;
            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    foreach (Stanice stanice in seznam)
                    {
                        sqlStatement = @"UPDATE Stanice SET nazev=@nazev, idMasky=@idMasky WHERE id = " + stanice.id.ToString() +
                                        " IF @@ROWCOUNT=0 INSERT INTO Stanice (nazev, idMasky) VALUES (@nazev, @idMasky) SELECT SCOPE_IDENTITY();";

                        SqlCommand cmd = new SqlCommand(sqlStatement, sqlConn);
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@nazev", stanice.nazev);
                        cmd.Parameters.AddWithValue("@idMasky", idMasky);

                        // Same update-or-insert rule as for masks: only a station with id 0 reads
                        // its new identity from SCOPE_IDENTITY.
                        if (stanice.id != 0) cmd.ExecuteNonQuery(); else stanice.id = Convert.ToInt32(cmd.ExecuteScalar());

                        // An exception skips the remaining stations, while those saved before it
                        // stay in the database.
                        cmd.Dispose();
                    }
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

        /// <summary>
        /// Deletes each station by its id, so a station still at id 0 deletes nothing. Returns
        /// false at the first error, with earlier deletions kept.
        /// </summary>
        public static bool SmazatStanice(ObservableCollection<Stanice> seznam)
        {
            string sqlStatement;
            using (SqlConnection sqlConn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    sqlConn.Open();

                    foreach (Stanice stanice in seznam)
                    {
                        sqlStatement = @"DELETE FROM Stanice WHERE id = " + stanice.id.ToString();

                        SqlCommand cmd = new SqlCommand(sqlStatement, sqlConn);
                        cmd.Parameters.Clear();

                        cmd.ExecuteNonQuery();

                        cmd.Dispose();
                    }
                }
                catch (Exception E)
                {
                    MessageBox.Show(E.Message, "Problém s připojením");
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
