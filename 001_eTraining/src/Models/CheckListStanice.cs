/*
 * Loads, saves and deletes station records for one employee in the CheckListStanice table. Each
 * method opens its own SqlConnection and closes it in a finally block. The select fills objects
 * from columns by position. The save upserts each item, inserts those with id 0 and writes the new
 * key back, so a second save of the same collection updates instead of inserting again. The delete
 * removes items by id. Exceptions are shown in a MessageBox and are not rethrown.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;
using Support;

namespace eTraining.Models
{
    public class CheckListStanice
    {
        public int id { get; set; }
        public int idZam { get; set; }
        public string stanice { get; set; }
        public bool seznamen { get; set; }
        public int hodnoceni { get; set; }
        public string poznamka { get; set; }
        public DateTime datumVlozeni { get; set; }

        public static ObservableCollection<CheckListStanice> SelectCheckListStaniceZam(int idZam)
        {
            ObservableCollection<CheckListStanice> checkListy = new ObservableCollection<CheckListStanice>();
            // Columns are read by ordinal, so the table's column order must be id, idZam, stanice,
            // seznamen, hodnoceni, poznamka, datumVlozeni.
            string sql = "SELECT * FROM CheckListStanice WHERE idZam = @idZam";
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(sql, conn);
                    cmd.Parameters.AddWithValue("@idZam", idZam);
                    SqlDataReader rdr = cmd.ExecuteReader();
                    while (rdr.Read())
                    {
                        CheckListStanice chLS = new CheckListStanice();
                        chLS.id = rdr.GetInt32(0);
                        chLS.idZam = rdr.GetInt32(1);
                        chLS.stanice = rdr.GetValue(2).ToString();
                        chLS.seznamen = rdr.GetBoolean(3);
                        chLS.hodnoceni = rdr.GetInt32(4);
                        // A NULL note comes back as an empty string, because DBNull.ToString gives
                        // an empty string.
                        chLS.poznamka = rdr.GetValue(5).ToString();
                        // GetDateTime throws on NULL, so a row with no datumVlozeni ends the read.
                        // The catch then reports it and the rows read so far are returned.
                        chLS.datumVlozeni = rdr.GetDateTime(6);
                        checkListy.Add(chLS);
                    }
                    cmd.Dispose();
                }
                catch (Exception msg)
                {
                    // Failures reach the caller only as a shorter or empty collection.
                    MessageBox.Show(msg.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return checkListy;
        }

        public static ObservableCollection<CheckListStanice> VlozitCheckListStanicZam(ObservableCollection<CheckListStanice> checkListy)
        {
            string sql;
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();

                    // An empty collection skips the loop and is returned as it was passed.
                    if (checkListy.Count > 0)
                    {
                        foreach (CheckListStanice chLZam in checkListy)
                        {
                            // The UPDATE runs first. If @@ROWCOUNT shows no row changed, the
                            // INSERT runs and SCOPE_IDENTITY returns its new key.
                            sql = "UPDATE CheckListStanice SET idZam=@idZam, stanice=@stanice, seznamen=@seznamen, hodnoceni=@hodnoceni, poznamka=@poznamka, datumVlozeni=@datumVlozeni WHERE id = @id IF @@ROWCOUNT=0" +
                                " INSERT INTO CheckListStanice (idZam, stanice, seznamen, hodnoceni, poznamka, datumVlozeni) VALUES " +
                                "(@idZam, @stanice, @seznamen, @hodnoceni, @poznamka, @datumVlozeni) SELECT SCOPE_IDENTITY();";

                            SqlCommand cmd = new SqlCommand(sql, conn);
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@id", chLZam.id);
                            cmd.Parameters.AddWithValue("@idZam", chLZam.idZam);
                            cmd.Parameters.AddWithValue("@stanice", chLZam.stanice);
                            cmd.Parameters.AddWithValue("@seznamen", chLZam.seznamen);
                            cmd.Parameters.AddWithValue("@hodnoceni", chLZam.hodnoceni);
                            // A null note is sent as DBNull.Value so the column gets SQL NULL. A
                            // note that was loaded as an empty string is saved back as an empty
                            // string.
                            if (chLZam.poznamka != null)
                                cmd.Parameters.AddWithValue("@poznamka", chLZam.poznamka);
                            else
                                cmd.Parameters.AddWithValue("@poznamka", DBNull.Value);
                            cmd.Parameters.AddWithValue("@datumVlozeni", chLZam.datumVlozeni);
                            // Example: an item with id 0 runs ExecuteScalar, the INSERT fires and
                            // a key such as 12 is stored in chLZam.id. An item with id 12 runs
                            // ExecuteNonQuery and only updates.
                            if (chLZam.id != 0)
                            {
                                cmd.ExecuteNonQuery();
                            }
                            else
                                chLZam.id = Convert.ToInt32(cmd.ExecuteScalar());
                            cmd.Dispose();
                        }
                    }
                }
                catch (Exception msg)
                {
                    // Items saved before the exception keep their changes and new ids, and the
                    // later ones are left as they were.
                    MessageBox.Show(msg.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
                // The return sits inside the using block, so the connection is disposed after
                // finally has closed it.
                return checkListy;
            }
        }

        //Metoda zajišťující smazání jednoho nebo více stanic
        public static bool SmazatStanice(ObservableCollection<CheckListStanice> checkListy)
        {
            string sql;
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();

                    // An empty collection deletes nothing and returns true.
                    if (checkListy.Count > 0)
                    {
                        foreach (CheckListStanice chLS in checkListy)
                        {
                            sql = "DELETE FROM CheckListStanice WHERE id = @id";
                            SqlCommand cmd = new SqlCommand(sql, conn);
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@id", chLS.id);
                            cmd.ExecuteNonQuery();
                            cmd.Dispose();
                        }
                    }
                }
                catch (Exception msg)
                {
                    MessageBox.Show(msg.Message, "Problém s připojením");
                    // Returning false still runs the finally block. Rows deleted earlier in the
                    // loop are not restored.
                    return false;
                }
                finally
                {
                    conn.Close();
                }
            }
            return true;
        }
    }
}
