/*
 * Keeps each employee's own copy of the checklist questions in the CheckListZam table, with a
 * splneno value stored per question. SelectCheckListProNovehoZam builds unsaved items from every
 * CheckList row for the idUseku setting and stamps them with the employee's id.
 * VlozitPrvniDataProKartu then inserts them, so SelectCheckListZam returns nothing for an employee
 * until that pair of calls has run. Later, SelectCheckListZam loads one tab's items, and
 * EditaceCheckListuZam or EditaceHromadnaCheckListuZam write changes back by id. Every method
 * opens and closes its own connection and shows exceptions in a MessageBox.
 */
using Support;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;

namespace eTraining.Models
{
    public class CheckListZam
    {
        public int id { get; set; }
        public int idZam { get; set; }
        public string otazka { get; set; }
        /// <summary>
        /// This is an int, not a bool. Items built from the template keep the default 0 until they
        /// are edited.
        /// </summary>
        public int splneno { get; set; }
        public int zalozka { get; set; }
        /// <summary>
        /// None of the methods here read or write this property.
        /// </summary>
        public DateTime datumZadani { get; set; }
        

        public static ObservableCollection<CheckListZam> SelectCheckListZam(int idZam, int zalozka)
        {
            ObservableCollection<CheckListZam> checkListy = new ObservableCollection<CheckListZam>();
            // Filtering on both idZam and zalozka returns one employee's items for a single tab.
            string sql = "SELECT * FROM CheckListZam WHERE idZam = @idZam AND zalozka = @zalozka";
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(sql, conn);
                    cmd.Parameters.AddWithValue("@idZam", idZam);
                    cmd.Parameters.AddWithValue("@zalozka", zalozka);
                    SqlDataReader rdr = cmd.ExecuteReader();
                    while (rdr.Read())
                    {
                        CheckListZam chLZam = new CheckListZam();
                        chLZam.id = rdr.GetInt32(0);
                        chLZam.idZam = rdr.GetInt32(1);
                        // Ordinal reads assume the column order id, idZam, otazka, zalozka,
                        // splneno. Here zalozka comes before splneno, unlike the order of the
                        // property declarations.
                        chLZam.otazka = rdr.GetValue(2).ToString();
                        chLZam.zalozka = rdr.GetInt32(3);
                        chLZam.splneno = rdr.GetInt32(4);
                        checkListy.Add(chLZam);
                    }
                    cmd.Dispose();
                }
                catch (Exception msg)
                {
                    // On failure the caller gets whatever rows were read before the exception.
                    MessageBox.Show(msg.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return checkListy;
        }

        public static ObservableCollection<CheckListZam> SelectCheckListProNovehoZam(int idZam)
        {
            ObservableCollection<CheckListZam> checkListy = new ObservableCollection<CheckListZam>();
            // All template rows for the idUseku setting are copied, whatever their aktivni flag.
            string sql = "SELECT otazka, zalozka FROM CheckList WHERE idUseku = @idUseku";
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(sql, conn);
                    cmd.Parameters.AddWithValue("@idUseku", Properties.Settings.Default.idUseku);
                    SqlDataReader rdr = cmd.ExecuteReader();
                    while (rdr.Read())
                    {
                        CheckListZam chLZam = new CheckListZam();
                        chLZam.otazka = rdr.GetValue(0).ToString();
                        chLZam.zalozka = rdr.GetInt32(1);
                        // The items have id 0 and splneno 0. They exist only in memory until
                        // VlozitPrvniDataProKartu inserts them.
                        chLZam.idZam = idZam;
                        checkListy.Add(chLZam);
                    }
                    cmd.Dispose();
                }
                catch (Exception msg)
                {
                    MessageBox.Show(msg.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return checkListy;
        }
                
        public static void VlozitPrvniDataProKartu(ObservableCollection<CheckListZam> checkListy)
        {
            // This is a plain INSERT with no key read back, so the items keep id 0 after insertion
            // and must be reloaded through SelectCheckListZam before they can be edited by id.
            string sql = "INSERT INTO CheckListZam (idZam, otazka, zalozka, splneno) VALUES (@idZam, @otazka, @zalozka, @splneno)";
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    // One command object is reused for every item, and Parameters.Clear at the top
                    // of the loop removes the previous item's values first.
                    SqlCommand cmd = new SqlCommand(sql, conn);
                    foreach (CheckListZam chLZam in checkListy)
                    {
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@idZam", chLZam.idZam);
                        cmd.Parameters.AddWithValue("@otazka", chLZam.otazka);
                        cmd.Parameters.AddWithValue("@zalozka", chLZam.zalozka);
                        cmd.Parameters.AddWithValue("@splneno", chLZam.splneno);
                        cmd.ExecuteNonQuery();
                        cmd.Dispose();
                    }
                }
                catch (Exception msg)
                {
                    // No transaction is used, so a failure leaves the employee with only the items
                    // inserted before it.
                    MessageBox.Show(msg.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        public static bool EditaceCheckListuZam(CheckListZam checkList)
        {
            bool upraveno = true;
            // This updates every editable column of one row by id. A row matching no id is left
            // unchanged and the method still reports success.
            string sql = "UPDATE CheckListZam SET idZam=@idZam, " +
             "otazka=@otazka, zalozka=@zalozka, " +
             "splneno=@splneno WHERE id = @id";
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(sql, conn);
                    cmd.Parameters.AddWithValue("@id", checkList.id);
                    cmd.Parameters.AddWithValue("@idZam", checkList.idZam);
                    cmd.Parameters.AddWithValue("@otazka", checkList.otazka);
                    cmd.Parameters.AddWithValue("@zalozka", checkList.zalozka);
                    cmd.Parameters.AddWithValue("@splneno", checkList.splneno);                    
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }
                catch (Exception msg)
                {
                    // The result is false only when an exception was thrown.
                    upraveno=false;
                    MessageBox.Show(msg.Message, "Problém s připojením");
                }
                finally
                {
                    conn.Close();
                }
            }
            return upraveno;
        }

        /// <summary>
        /// Updates every item by id in one connection. It never inserts, so items with id 0 change
        /// nothing.
        /// </summary>
        public static bool EditaceHromadnaCheckListuZam(ObservableCollection<CheckListZam> checkListy)
        {
            bool upraveno = true;
            string sql;
            using (SqlConnection conn = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    conn.Open();
                    
                    foreach (CheckListZam chLZam in checkListy)
                    {
                        // A fresh command is created for each item on the shared open connection.
                        sql = "UPDATE CheckListZam SET idZam=@idZam, otazka=@otazka, zalozka=@zalozka, splneno=@splneno WHERE id = @id";
                        SqlCommand cmd = new SqlCommand(sql, conn);
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@id", chLZam.id);
                        cmd.Parameters.AddWithValue("@idZam", chLZam.idZam);
                        cmd.Parameters.AddWithValue("@otazka", chLZam.otazka);
                        cmd.Parameters.AddWithValue("@zalozka", chLZam.zalozka);
                        cmd.Parameters.AddWithValue("@splneno", chLZam.splneno);
                        cmd.ExecuteNonQuery();
                        cmd.Dispose();
                    }                    
                }
                catch (Exception msg)
                {
                    // Updates already run before the failure stay in the database, even though
                    // false is returned.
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

    }
}
