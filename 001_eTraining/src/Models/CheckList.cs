/*
 * Reads and writes the question rows of the CheckList table through ADO.NET. Each static method
 * opens its own SqlConnection from ConnectionString.connectionString and closes it in a finally
 * block. Reads and saves are both scoped to the idUseku value held in the application settings.
 * VlozitCheckList inserts items whose id is 0, writes the generated key back into them and updates
 * items that already have an id, so one collection can be saved again and again. Any exception is
 * shown in a MessageBox and is not rethrown.
 */
using Support;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;

namespace eTraining.Models
{
    class CheckList
    {
        public int id { get; set; }
        public string otazka { get; set; }
        public bool aktivni { get; set; }
        public int zalozka { get; set; }
        public DateTime datumZadani { get; set; }
        /// <summary>
        /// VlozitCheckList writes the idUseku setting into this column, not the value of this
        /// property.
        /// </summary>
        public int idUseku { get; set; }

        //Všechny otázky, index zaslaný ze třídy CheckListVM udává, zda se jedná o CONTROLU nebo TRAINING
        public static ObservableCollection<CheckList> SelectCheckList(int zalozka)
        {
            ObservableCollection<CheckList> checkListy = new ObservableCollection<CheckList>();
            // Columns are read by position below, so the table must keep the order id, otazka,
            // aktivni, zalozka, datumZadani in its first five columns.
            string sql = "SELECT * FROM CheckList WHERE zalozka = @zalozka AND idUseku = @idUseku";
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(sql, conn);
                    cmd.Parameters.AddWithValue("@zalozka", zalozka);
                    // The same tab number returns different rows for each idUseku setting, so the
                    // list depends on local configuration as well as on the argument.
                    cmd.Parameters.AddWithValue("@idUseku", Properties.Settings.Default.idUseku);
                    SqlDataReader rdr = cmd.ExecuteReader();
                    while (rdr.Read())
                    {
                        CheckList chL = new CheckList();
                        chL.id = rdr.GetInt32(0);
                        // GetValue followed by ToString turns a database NULL into an empty
                        // string, so otazka is never null after loading.
                        chL.otazka = rdr.GetValue(1).ToString();
                        chL.aktivni = rdr.GetBoolean(2);
                        chL.zalozka = rdr.GetInt32(3);
                        chL.datumZadani = rdr.GetDateTime(4);
                        checkListy.Add(chL);
                    }
                    cmd.Dispose();
                }
                catch (Exception msg)
                {
                    // The reader may have added some rows before the failure, and those rows stay
                    // in the collection that is returned.
                    MessageBox.Show(msg.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return checkListy;
        }

        //Metoda zajišťující save provedené změny v controle/trainingu
        public static ObservableCollection<CheckList> VlozitCheckList(ObservableCollection<CheckList> checkListy)
        {
            string sql;
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();

                    // An empty collection sends nothing to the database and is returned unchanged.
                    if (checkListy.Count > 0)
                    {
                        foreach (CheckList chL in checkListy)
                        {
                            // One batch does an upsert: the UPDATE runs first, and only if it
                            // touched no row does the INSERT run. SCOPE_IDENTITY then returns the
                            // key that was generated.
                            sql = "UPDATE CheckList SET otazka=@otazka, aktivni=@aktivni, zalozka=@zalozka, datumZadani=@datumZadani, idUseku=@idUseku WHERE id = @id IF @@ROWCOUNT=0" +
                                " INSERT INTO CheckList (otazka, aktivni, zalozka, datumZadani, idUseku) VALUES " +
                                "(@otazka, @aktivni, @zalozka, @datumZadani, @idUseku) SELECT SCOPE_IDENTITY();";

                            // A new command is built for each item on the shared open connection,
                            // so no parameters carry over from the previous item.
                            SqlCommand cmd = new SqlCommand(sql, conn);
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@id", chL.id);
                            // A null question is sent as SQL NULL, because AddWithValue needs a
                            // non-null value.
                            cmd.Parameters.AddWithValue("@otazka", (object)chL.otazka ?? DBNull.Value);
                            cmd.Parameters.AddWithValue("@aktivni", chL.aktivni);
                            cmd.Parameters.AddWithValue("@zalozka", chL.zalozka);
                            cmd.Parameters.AddWithValue("@datumZadani", chL.datumZadani);
                            cmd.Parameters.AddWithValue("@idUseku", Properties.Settings.Default.idUseku);
                            // Example: an item with id 0 goes through ExecuteScalar, the INSERT
                            // runs and a returned key of 57 is stored in chL.id, so the next save
                            // takes the ExecuteNonQuery branch and updates row 57.
                            if (chL.id != 0)
                            {
                                cmd.ExecuteNonQuery();
                            }
                            else
                                chL.id = Convert.ToInt32(cmd.ExecuteScalar());
                            cmd.Dispose();
                        }
                    }
                }
                catch (Exception msg)
                {
                    // No transaction wraps the loop, so items saved before the exception stay in
                    // the database and items after it keep their old id.
                    MessageBox.Show(msg.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            // The same collection instance is returned, with new ids written into its items.
            return checkListy;
        }

        //Metoda zajišťující editaci vlastností daného checklistu
        public static bool EditaceCheckListu(CheckList checkList)
        {
            bool upraveno = true;
            // idUseku is not in the SET list, so an edit never moves a question to another
            // idUseku.
            string sql = "UPDATE CheckList SET otazka=@otazka, " +
             "aktivni=@aktivni, zalozka=@zalozka, " +
             "datumZadani=@datumZadani WHERE id = @id";
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(sql, conn);
                    cmd.Parameters.AddWithValue("@id", checkList.id);
                    cmd.Parameters.AddWithValue("@otazka", checkList.otazka);
                    cmd.Parameters.AddWithValue("@aktivni", checkList.aktivni);
                    cmd.Parameters.AddWithValue("@zalozka", checkList.zalozka);
                    cmd.Parameters.AddWithValue("@datumZadani", checkList.datumZadani);
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }
                catch (Exception msg)
                {
                    // The result is false only when an exception occurs. An UPDATE that matches no
                    // row still returns true.
                    upraveno = false;
                    MessageBox.Show(msg.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return upraveno;
        }

        //Metoda zajišťující smazání jednoho nebo více checkListů
        public static bool SmazatCheckListy(ObservableCollection<CheckList> checkListy)
        {
            string sql;
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();

                    // With an empty collection no command runs and the method returns true.
                    if (checkListy.Count > 0)
                    {
                        foreach (CheckList chL in checkListy)
                        {
                            // Each item is deleted by its own statement, and no transaction groups
                            // them.
                            sql = "DELETE FROM CheckList WHERE id = @id";
                            SqlCommand cmd = new SqlCommand(sql, conn);
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@id", chL.id);
                            cmd.ExecuteNonQuery();
                            cmd.Dispose();
                        }
                    }
                }
                catch (Exception msg)
                {
                    MessageBox.Show(msg.Message, "Problém s připojením");
                    // The finally block still closes the connection before this false is returned.
                    // Rows deleted before the failure stay deleted.
                    return false;
                }
                finally
                {
                    conn.Close();
                }
            }
            // The result is true even when an id matched no row.
            return true;
        }
    }
}
