/*
 * Loads and saves workplaces, the rows of Matice_Pracoviste. Each workplace belongs to a
 * production area by idOblasti, and areas belong to units through Matice_OblastVyroby.idUseku.
 * Workplaces can be read per employee, with that employee's rating carried in kompetence, per
 * configured unit, or per given list of areas. A whole collection is saved by upsert over one
 * connection, and a whole collection can be deleted. The class does not derive from ViewModelBase,
 * so its properties raise no change notifications, and errors are shown in a MessageBox rather
 * than thrown.
 */
using KompetencniMatice.ViewModels;
using Support;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;


namespace KompetencniMatice.Models
{
    public class Pracoviste 
    {
        /// <summary>
        /// kompetence is created here, so each instance has an object ready for the loaders to
        /// fill.
        /// </summary>
        public Pracoviste()
        {
            kompetence = new Kompetentce();
        }

        public int id { get; set; }
        public string nazev { get; set; }
        public int idOblasti { get; set; }
        public Kompetentce kompetence { get; set; }

        public static ObservableCollection<Pracoviste> SelectPracovisteZamestnanceUseku(Zamestnanec zam)
        {

            ObservableCollection<Pracoviste> seznam = new ObservableCollection<Pracoviste>();
            // Joins workplace to area to employee and matches the employee when the area's unit is
            // either their own unit or their idZapujcenehoUseku. The rating is LEFT JOINed, so
            // workplaces without one still appear with NULL columns 3 and 4. With idUseku 2 and
            // employee id 10, only workplaces of unit 2 areas return, paired with employee 10's
            // ratings.
            string sqlStr = "SELECT a.id, a.idOblasti, a.nazev, d.hodnoceni, d.idTridy FROM Matice_Pracoviste AS a " +
                            "JOIN Matice_OblastVyroby AS b ON a.idOblasti = b.id " +
                            "JOIN Zamestnanec AS c ON (c.idUseku = b.idUseku OR c.idZapujcenehoUseku = b.idUseku)" +
                            "LEFT JOIN Matice_Kompetence AS d ON (d.idZam = c.id AND d.idPracoviste = a.id) " +
                            "WHERE b.idUseku = " + KompetencniMatice.Properties.Settings.Default.idUseku.ToString()
                            +" AND c.id = " + zam.id.ToString();
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    SqlCommand sqlCmd = new SqlCommand(sqlStr, konekt);
                    SqlDataReader cteni = sqlCmd.ExecuteReader();
                    while (cteni.Read())
                    {
                        Pracoviste pracoviste = new Pracoviste();
                        pracoviste.id = cteni.GetInt32(0);
                        pracoviste.idOblasti = cteni.GetInt32(1);
                        pracoviste.nazev = cteni.GetValue(2).ToString();
                        // A NULL rating sets kompetence.hodnoceni to null and leaves idTridy
                        // untouched. When a rating exists but idTridy is NULL, GetInt32 throws and
                        // the catch ends the load with the rows read so far.
                        if (cteni.GetValue(3) != System.DBNull.Value)
                        {
                            pracoviste.kompetence.hodnoceni = cteni.GetInt32(3);
                            pracoviste.kompetence.idTridy = cteni.GetInt32(4);
                        }
                        else pracoviste.kompetence.hodnoceni = null;
                        // The competence keys are set on every row, rated or not, so each
                        // kompetence names its workplace and employee. ulozitTridu is set to true
                        // on all of them.
                        pracoviste.kompetence.idPracoviste = pracoviste.id;
                        pracoviste.kompetence.idZam = zam.id;
                        pracoviste.kompetence.ulozitTridu = true;
                        seznam.Add(pracoviste);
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

        /// <summary>
        /// Loads all workplaces in areas of the configured unit, without ratings; kompetence stays
        /// the empty object from the constructor.
        /// </summary>
        public static ObservableCollection<Pracoviste> SelectPracovisteUseku()
        {

            ObservableCollection<Pracoviste> seznam = new ObservableCollection<Pracoviste>();

            string sqlStr = "SELECT a.id, a.nazev, a.idOblasti FROM Matice_Pracoviste AS a " +
                            "JOIN Matice_OblastVyroby AS b ON a.idOblasti = b.id WHERE b.idUseku = "
                            + KompetencniMatice.Properties.Settings.Default.idUseku.ToString();

            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    SqlCommand sqlCmd = new SqlCommand(sqlStr, konekt);
                    SqlDataReader cteni = sqlCmd.ExecuteReader();
                    while (cteni.Read())
                    {
                        Pracoviste pracoviste = new Pracoviste();
                        pracoviste.id = cteni.GetInt32(0);
                        pracoviste.nazev = cteni.GetValue(1).ToString();
                        pracoviste.idOblasti = cteni.GetInt32(2);
                        seznam.Add(pracoviste);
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


        public static ObservableCollection<Pracoviste> SelectPracovisteOblasti(ObservableCollection<OblastVyroby> seznamOblasti)
        {
            ObservableCollection<Pracoviste> seznam = new ObservableCollection<Pracoviste>();
            // A null or empty list returns an empty collection without a query, which also keeps
            // an empty "IN ( )" from being sent.
            if (seznamOblasti == null || seznamOblasti.Count == 0) return seznam;
            string sqlStr = "SELECT id, nazev, idOblasti FROM Matice_Pracoviste WHERE  idOblasti IN (";
            foreach (OblastVyroby oblst in seznamOblasti)
            {
                // Each id is quoted and followed by a comma, and Remove then drops the last comma:
                // ids 3 and 7 give "IN ('3','7' ) ORDER BY nazev".
                sqlStr = sqlStr + "'" + oblst.id.ToString() + "',";
            }
            sqlStr = sqlStr.Remove(sqlStr.Length - 1);
            sqlStr += " ) ORDER BY nazev";
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    SqlCommand sqlCmd = new SqlCommand(sqlStr, konekt);
                    SqlDataReader cteni = sqlCmd.ExecuteReader();
                    while (cteni.Read())
                    {
                        Pracoviste pracoviste = new Pracoviste();
                        pracoviste.id = cteni.GetInt32(0);
                        pracoviste.nazev = cteni.GetValue(1).ToString();
                        pracoviste.idOblasti = cteni.GetInt32(2);
                        seznam.Add(pracoviste);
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

        /// <summary>
        /// Saves every workplace in seznam under the given area and returns the same collection,
        /// with the new ids filled in.
        /// </summary>
        public static ObservableCollection<Pracoviste> VlozitPracoviste(ObservableCollection<Pracoviste> seznam, int idOblasti)
        {
            string sqlString;
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    konekt.Open();
                    foreach (var pracoviste in seznam)
                    {
                        // Per item, one batch runs: an UPDATE of the row with this id, and when
                        // @@ROWCOUNT is 0, an INSERT followed by a select of the new identity.
                        sqlString = "UPDATE Matice_Pracoviste SET nazev=@nazev, idOblasti=@idOblasti WHERE id = " + pracoviste.id.ToString() + @" IF @@ROWCOUNT=0 INSERT INTO Matice_Pracoviste (nazev, idOblasti) VALUES (@nazev, @idOblasti) SELECT SCOPE_IDENTITY();";

                        SqlCommand sqlCmd = new SqlCommand(sqlString, konekt);
                        sqlCmd.Parameters.Clear();
                        sqlCmd.Parameters.AddWithValue("@nazev", pracoviste.nazev);
                        sqlCmd.Parameters.AddWithValue("@idOblasti", idOblasti);
                        // An id of 0 marks a new workplace. ExecuteScalar runs the batch, and the
                        // SCOPE_IDENTITY result is written back into the object. A nonzero id runs
                        // the same batch through ExecuteNonQuery.
                        if (pracoviste.id != 0)
                        {
                            sqlCmd.ExecuteNonQuery();
                        }
                        else pracoviste.id = Convert.ToInt32(sqlCmd.ExecuteScalar());
                        sqlCmd.Dispose();


                    }
                }
                catch (Exception ex)
                {
                    // An exception stops the loop. Earlier items are already saved, later ones are
                    // not, and the collection is returned anyway.
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    konekt.Close();
                }
                return seznam;
            }
        }

        /// <summary>
        /// Deletes each workplace by id over one connection. Returns false at the first failure,
        /// after finally closes the connection; deletions made before it remain.
        /// </summary>
        public static bool SmazatPracoviste(ObservableCollection<Pracoviste> seznam)
        {
            string sqlString;
            using (SqlConnection konekt = new SqlConnection(ConnectionString.connectionString))
            {
                try
                { 
                    konekt.Open();
                    foreach (var pracoviste in seznam)
                    {
                        sqlString = "DELETE FROM Matice_Pracoviste WHERE id = " + pracoviste.id.ToString();
                        SqlCommand sqlCmd = new SqlCommand(sqlString, konekt);
                        sqlCmd.Parameters.Clear();
                        sqlCmd.ExecuteNonQuery();
                        sqlCmd.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                    return false;
                }
                finally
                {
                    konekt.Close();
                }
                return true;

            }
        }
    }
}
