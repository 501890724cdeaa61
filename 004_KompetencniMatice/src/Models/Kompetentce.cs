/*
 * Holds one employee's competence on one workplace (a nullable rating, a class id and a text
 * summary) and reads and writes it in the Matice_Kompetence table through SqlClient. Each of the
 * three loaders runs one joined query and returns Pracoviste objects whose kompetence member is
 * filled from the row, with a null rating where no competence row exists. Once armed, changing
 * hodnoceni or idTridy calls UlozitZmenuKompetence, and changing prehled calls
 * UlozitZmenuKompetenceZprehledu. The loaders assign stored values before arming the save flags,
 * so loading does not write back. Both savers use an update-or-insert batch keyed on employee and
 * workplace, and database errors are shown in a MessageBox instead of being thrown.
 */
using KompetencniMatice.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;
using Support;

namespace KompetencniMatice.Models
{
    /// <summary>
    /// Every property setter compares before assigning, so setting the current value again neither
    /// raises OnPropertyChanged nor triggers a save.
    /// </summary>
    public class Kompetentce : ViewModelBase
    {
        private int _id;
        private int _idZam;
        private int _idPracoviste;
        private int? _hodnoceni; //0-ooo, 1-●oo 2-●●o 3-●●●
        private int _idTridy; //0-neni nastaveno, 1- del*, 2- del
        public bool ulozitTridu = false; //Po prvnim nastaveni true
        public bool ulozitHodnoceni = false; //Po prvnim nastaveni true
        /// <summary>
        /// Unlike the other two flags, no setter ever arms this one; only
        /// SelectKompetenceVsechDaneOblasti sets it, after it has assigned the initial prehled.
        /// </summary>
        public bool ulozitPrehled = false;
        private string _prehled;

        /// <summary>
        /// Plain property with no notification or save, filled by the loaders from
        /// Matice_Trida.nazev or with "-" when the employee has no competence row.
        /// </summary>
        public string nazevTridy { get; set; }

        public int id { get { return _id; } set { if (_id != value) { _id = value; OnPropertyChanged("id"); } } }
        public int idZam { get { return _idZam; } set { if (_idZam != value) { _idZam = value; OnPropertyChanged("idZam"); } } }
        public int idPracoviste { get { return _idPracoviste; } set { if (_idPracoviste != value) { _idPracoviste = value; OnPropertyChanged("idPracoviste"); } } }
        /// <summary>
        /// A change either saves the whole record or, the first time while ulozitHodnoceni is
        /// false, only arms the flag. The save runs before OnPropertyChanged, so listeners see the
        /// value after it has been written.
        /// </summary>
        public int? hodnoceni
        {
            get { return _hodnoceni; }
            set
            {
                if (_hodnoceni != value)
                {
                    _hodnoceni = value;
                    // UlozitZmenuKompetence can assign hodnoceni again (clamping or zeroing it),
                    // which re-enters this setter and may start a nested save of the same row.
                    if (ulozitHodnoceni)
                        UlozitZmenuKompetence(this);
                    else
                        ulozitHodnoceni = true;

                    OnPropertyChanged("hodnoceni");
                }
            }
        }
        public int idTridy
        {
            get { return _idTridy; }
            set
            {
                if (_idTridy != value)
                {
                    _idTridy = value;
                    // Same arm-then-save scheme as hodnoceni. The saved record also carries the
                    // current rating, so a class change rewrites both columns.
                    if (ulozitTridu)
                        UlozitZmenuKompetence(this);
                    else
                        ulozitTridu = true;

                    OnPropertyChanged("idTridy");
                }
            }
        }
        public string prehled
        {
            get { return _prehled; }
            set
            {
                if (_prehled != value)
                {
                    _prehled = value;
                    // No arming here: while ulozitPrehled is false, changes are only stored and
                    // notified, never written.
                    if(ulozitPrehled)
                        UlozitZmenuKompetenceZprehledu(this);
                    OnPropertyChanged("prehled");
                }
            }
        }

        /// <summary>
        /// Loads every workplace whose production area belongs to section idUseku, together with
        /// this employee's rating and class where a competence row exists. A workplace without a
        /// row comes back with a null rating.
        /// </summary>
        public static ObservableCollection<Pracoviste> SelectKompetenceZam(int idUseku, int idZam)
        {
            ObservableCollection<Pracoviste> result = new ObservableCollection<Pracoviste>();
            
            // The LEFT JOIN carries the employee filter in its ON clause, so workplaces without a
            // competence row for idZam still appear, with NULL columns 3 and 4.
            string selectString = "SELECT a.id, a.idOblasti, a.nazev, c.hodnoceni, c.idTridy " +
                                    "FROM Matice_Pracoviste AS a  " +
                                        "JOIN Matice_OblastVyroby AS b ON a.idOblasti = b.id " +
                                        "LEFT JOIN Matice_Kompetence AS c ON (c.idPracoviste = a.id AND c.idZam = " + idZam + ") " +
                                    "WHERE idUseku = " + idUseku;

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            using (SqlCommand command = new SqlCommand(selectString, connection))
                try
                {
                    connection.Open();
                    using (SqlDataReader ctecka = command.ExecuteReader())
                    {
                        while (ctecka.Read())
                        {
                            Pracoviste temp = new Pracoviste();

                            temp.id = ctecka.GetInt32(0);
                            temp.idOblasti = ctecka.GetInt32(1);
                            temp.nazev = ctecka.GetValue(2).ToString();

                            // A NULL rating is taken as meaning the employee has no row at all, so
                            // idTridy is left untouched in that case.
                            if (ctecka.GetValue(3) != DBNull.Value)
                            {
                                // While the flags are still off, these assignments only arm them
                                // rather than saving. A NULL rating or a 0 class changes nothing
                                // and arms nothing, which is why both flags are set explicitly
                                // below.
                                temp.kompetence.hodnoceni = ctecka.GetInt32(3);
                                temp.kompetence.idTridy = ctecka.GetInt32(4);
                            }
                            else temp.kompetence.hodnoceni = null;

                            temp.kompetence.idPracoviste = temp.id;
                            temp.kompetence.idZam = idZam;
                            // From here on, any edit of rating or class on this object is written
                            // to the database immediately.
                            temp.kompetence.ulozitTridu = true;
                            temp.kompetence.ulozitHodnoceni = true;

                            result.Add(temp);
                        }
                        command.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, whether connecting, querying or reading a column, ends the
                    // loop. The rows read so far are still returned.
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    connection.Close();
                }
            return result;
        }

        /// <summary>
        /// Loads one row per employee and listed workplace: each employee is paired with the
        /// workplaces of the areas in that employee's section, and the pairs are then narrowed to
        /// the ids in seznamPracovist. Each row also gets a prehled summary string for overview
        /// grids.
        /// </summary>
        public static ObservableCollection<Pracoviste> SelectKompetenceVsechDaneOblasti(List<int> seznamPracovist)
        {
            ObservableCollection<Pracoviste> result = new ObservableCollection<Pracoviste>();
            // With no ids, the Remove below would cut into "IN (" itself instead of into a
            // trailing separator, so the method returns an empty collection first.
            if (seznamPracovist.Count == 0) return result;
                        
            string selectString = "SELECT c.id, c.idOblasti, c.nazev, d.hodnoceni, d.idTridy, e.nazev, a.id " +
                                    "FROM Zamestnanec AS a " +
                                        "JOIN Matice_OblastVyroby AS b ON b.idUseku = a.idUseku " +
                                        "LEFT JOIN Matice_Pracoviste AS c ON c.idOblasti = b.id " +
                                        "LEFT JOIN Matice_Kompetence AS d ON (d.idPracoviste = c.id AND d.idZam = a.id) " +
                                        "LEFT JOIN Matice_Trida AS e ON e.id = d.idTridy " +
                                    "WHERE c.id IN (";


            // For ids 4 and 7 the loop yields "IN (4, 7, ", the Remove drops the last ", " and the
            // clause ends as "IN (4, 7 ) ".
            foreach (int pracoviste in seznamPracovist)
            {
                selectString += pracoviste + ", ";
            }
            selectString = selectString.Remove(selectString.Length - 2);
            selectString += " ) ";

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            using (SqlCommand command = new SqlCommand(selectString, connection))
                try
                {
                    connection.Open();
                    using (SqlDataReader ctecka = command.ExecuteReader())
                    {
                        while (ctecka.Read())
                        {
                            Pracoviste temp = new Pracoviste();

                            temp.id = ctecka.GetInt32(0);
                            temp.idOblasti = ctecka.GetInt32(1);
                            temp.nazev = ctecka.GetValue(2).ToString();

                            if (ctecka.GetValue(3) != DBNull.Value)
                            {
                                temp.kompetence.hodnoceni = ctecka.GetInt32(3);
                                temp.kompetence.idTridy = ctecka.GetInt32(4);
                                temp.kompetence.nazevTridy = ctecka.GetValue(5).ToString();
                                // Class 1 has a two-step scale and any other class a three-step
                                // one, so the summary has as many symbols as steps, with ● for
                                // each point reached.
                                if (temp.kompetence.idTridy == 1)
                                {
                                    switch (temp.kompetence.hodnoceni)
                                    {
                                        case 0: temp.kompetence.prehled = "oo"; break;
                                        case 1: temp.kompetence.prehled = "●o"; break;
                                        case 2: temp.kompetence.prehled = "●●"; break;
                                        // Any rating outside the listed cases, including 3 under
                                        // class 1, shows as the empty two-step scale "oo".
                                        default: temp.kompetence.prehled = "oo"; break;
                                    }
                                }
                                else
                                {
                                    switch (temp.kompetence.hodnoceni)
                                    {
                                        case 0: temp.kompetence.prehled = "ooo"; break;
                                        case 1: temp.kompetence.prehled = "●oo"; break;
                                        case 2: temp.kompetence.prehled = "●●o"; break;
                                        case 3: temp.kompetence.prehled = "●●●"; break;
                                        default: temp.kompetence.prehled = "ooo"; break;
                                    };
                                }
                            }
                            else
                            {
                                // "-" is the summary that UlozitZmenuKompetenceZprehledu maps back
                                // to rating 0 and class 0.
                                temp.kompetence.hodnoceni = null;
                                temp.kompetence.nazevTridy = "-";
                                temp.kompetence.prehled = "-";
                            }

                            temp.kompetence.idPracoviste = temp.id;
                            // Unlike the other loaders, the employee id comes from each row,
                            // because one result covers many employees.
                            temp.kompetence.idZam = ctecka.GetInt32(6); //Id zam z SQL
                            // Armed only after prehled has been assigned above, so building the
                            // summary does not trigger a save. Rating and class saving is not
                            // armed explicitly here.
                            temp.kompetence.ulozitPrehled = true;

                            result.Add(temp);
                        }
                        command.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    connection.Close();
                }
            return result;
        }

        /// <summary>
        /// Loads all workplaces in the current section and in every section of seznamUseku, with
        /// this employee's rating and class name. Every row is armed for saving, as in
        /// SelectKompetenceZam.
        /// </summary>
        public static ObservableCollection<Pracoviste> SelectVsechnyKompetenceZam(int idZam, int idAktualnihoUseku, ObservableCollection<Usek> seznamUseku)
        {
            ObservableCollection<Pracoviste> result = new ObservableCollection<Pracoviste>();


            // The IN list always starts with idAktualnihoUseku, so it is never empty even when
            // seznamUseku is.
            string selectString = "SELECT a.id, a.idOblasti, a.nazev, c.hodnoceni, c.idTridy, d.nazev " +
                                    "FROM Matice_Pracoviste AS a " +
                                        "JOIN Matice_OblastVyroby AS b ON a.idOblasti = b.id " +
                                        "LEFT JOIN Matice_Kompetence AS c ON (c.idZam = " + idZam + " AND c.idPracoviste = a.id) " +
                                        "LEFT JOIN Matice_Trida AS d ON d.id = c.idTridy " +
                                        "JOIN Usek AS e ON e.id = b.idUseku " +
                                    "WHERE e.id IN (" + idAktualnihoUseku + ", ";

            // For current section 3 and sections 3 and 5, this builds "IN (3, 3, 5 ) "; the
            // repeated id does not change the result of an IN test.
            foreach (Usek usek in seznamUseku)
            {
                selectString += usek.id + ", ";
            }
            selectString = selectString.Remove(selectString.Length - 2);
            selectString += " ) ";

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            using (SqlCommand command = new SqlCommand(selectString, connection))
                try
                {
                    connection.Open();
                    using (SqlDataReader ctecka = command.ExecuteReader())
                    {
                        while (ctecka.Read())
                        {
                            Pracoviste temp = new Pracoviste();

                            temp.id = ctecka.GetInt32(0);
                            temp.idOblasti = ctecka.GetInt32(1);
                            temp.nazev = ctecka.GetValue(2).ToString();

                            if (ctecka.GetValue(3) != DBNull.Value)
                            {
                                temp.kompetence.hodnoceni = ctecka.GetInt32(3);
                                temp.kompetence.idTridy = ctecka.GetInt32(4);
                                temp.kompetence.nazevTridy = ctecka.GetValue(5).ToString();
                            }
                            else 
                            {
                                temp.kompetence.hodnoceni = null;
                                temp.kompetence.nazevTridy = "-";
                            }

                            temp.kompetence.idPracoviste = temp.id;
                            temp.kompetence.idZam = idZam;
                            // Armed explicitly, as in SelectKompetenceZam: after a null rating the
                            // setter has not armed them, and the first change must be saved too.
                            temp.kompetence.ulozitTridu = true;
                            temp.kompetence.ulozitHodnoceni = true;

                            result.Add(temp);
                        }
                        command.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    connection.Close();
                }
            return result;
        }

        /// <summary>
        /// Writes the item's current rating and class in one batch: UPDATE the existing row, and
        /// INSERT one only if the UPDATE matched nothing. The item's own rating may be adjusted
        /// before it is written.
        /// </summary>
        public static void UlozitZmenuKompetence(Kompetentce item)
        {
            // The SET values are parameters, while the WHERE keys are taken from the same item, so
            // the update can only rewrite the row it matched.
            string selectString = "UPDATE Matice_Kompetence SET idZam=@idZam, idPracoviste=@idPracoviste, hodnoceni=@hodnoceni, idTridy=@idTridy WHERE idZam = " + item.idZam + " AND idPracoviste = " + item.idPracoviste + 
                " IF @@ROWCOUNT=0 INSERT INTO Matice_Kompetence (idZam, idPracoviste, hodnoceni, idTridy) VALUES (@idZam, @idPracoviste, @hodnoceni, @idTridy)";

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            using (SqlCommand command = new SqlCommand(selectString, connection))
                try
                {
                    connection.Open();
                    command.Parameters.Clear();
                    command.Parameters.AddWithValue("@idZam", item.idZam);
                    command.Parameters.AddWithValue("@idPracoviste", item.idPracoviste);
                    // Class 0 forces the rating to 0 in both the item and the database. For
                    // example, a null rating with class 0 becomes 0.
                    if (item.idTridy != 0)
                    {
                        if (item.hodnoceni != null)
                        {
                            // Class 1 allows at most 2 points, so a rating of 3 is clamped to 2.
                            // The property assignment can run a nested save of that value before
                            // this one finishes.
                            if (item.idTridy == 1 && item.hodnoceni == 3)
                            {
                                item.hodnoceni = 2;
                                command.Parameters.AddWithValue("@hodnoceni", 2);
                            }
                            else command.Parameters.AddWithValue("@hodnoceni", item.hodnoceni);
                        }
                        else
                        {
                            // With a class but no rating, the row stores 0 while the item keeps
                            // null. The flag is armed so the next rating edit is saved.
                            command.Parameters.AddWithValue("@hodnoceni", 0);
                            item.ulozitHodnoceni = true;
                        }
                    }
                    else
                    {
                        item.hodnoceni = 0;
                        command.Parameters.AddWithValue("@hodnoceni", 0);
                    }

                    // Added after the branches, so it always carries the item's current class,
                    // which the branches never change.
                    command.Parameters.AddWithValue("@idTridy", item.idTridy);
                    
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    connection.Close();
                }
        }

        /// <summary>
        /// Saves from the summary string instead of the properties: the string is decoded back into
        /// rating and class, and the same update-or-insert batch runs. The item's hodnoceni and
        /// idTridy are not updated.
        /// </summary>
        public static void UlozitZmenuKompetenceZprehledu(Kompetentce item)
        {
            string selectString = "UPDATE Matice_Kompetence SET idZam=@idZam, idPracoviste=@idPracoviste, hodnoceni=@hodnoceni, idTridy=@idTridy WHERE idZam = " + item.idZam + " AND idPracoviste = " + item.idPracoviste +
                " IF @@ROWCOUNT=0 INSERT INTO Matice_Kompetence (idZam, idPracoviste, hodnoceni, idTridy) VALUES (@idZam, @idPracoviste, @hodnoceni, @idTridy)";

            using (SqlConnection connection = new SqlConnection(ConnectionString.connectionString))
            using (SqlCommand command = new SqlCommand(selectString, connection))
                try
                {
                    connection.Open();
                    command.Parameters.Clear();
                    command.Parameters.AddWithValue("@idZam", item.idZam);
                    command.Parameters.AddWithValue("@idPracoviste", item.idPracoviste);
                    // Two-symbol strings mean class 1 and three-symbol strings class 2; the rating
                    // is the count of ● marks. This reverses the encoding built in
                    // SelectKompetenceVsechDaneOblasti.
                    switch (item.prehled)
                    {
                        // "-" still writes a row, with rating 0 and class 0, rather than removing
                        // the existing one.
                        case "-":
                            command.Parameters.AddWithValue("@hodnoceni", 0);
                            command.Parameters.AddWithValue("@idTridy", 0);
                            break;

                        case "●●":
                            command.Parameters.AddWithValue("@hodnoceni", 2);
                            command.Parameters.AddWithValue("@idTridy", 1);
                            break;

                        case "●o":
                            command.Parameters.AddWithValue("@hodnoceni", 1);
                            command.Parameters.AddWithValue("@idTridy", 1);
                            break;

                        case "oo":
                            command.Parameters.AddWithValue("@hodnoceni", 0);
                            command.Parameters.AddWithValue("@idTridy", 1);
                            break;

                        case "●●●":
                            command.Parameters.AddWithValue("@hodnoceni", 3);
                            command.Parameters.AddWithValue("@idTridy", 2);
                            break;

                        case "●●o":
                            command.Parameters.AddWithValue("@hodnoceni", 2);
                            command.Parameters.AddWithValue("@idTridy", 2);
                            break;

                        case "●oo":
                            command.Parameters.AddWithValue("@hodnoceni", 1);
                            command.Parameters.AddWithValue("@idTridy", 2);
                            break;

                        case "ooo":
                            command.Parameters.AddWithValue("@hodnoceni", 0);
                            command.Parameters.AddWithValue("@idTridy", 2);
                            break;

                        // Any string outside the eight known summaries is saved like "-", as
                        // rating 0 and class 0.
                        default:
                            command.Parameters.AddWithValue("@hodnoceni", 0);
                            command.Parameters.AddWithValue("@idTridy", 0);
                            break;
                    }

                    // Errors are reported by the catch below and not passed on, so the item keeps
                    // its new prehled even when nothing was stored.
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    connection.Close();
                }
        }
    }
}
