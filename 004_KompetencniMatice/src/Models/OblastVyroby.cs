/*
 * Represents a production area row from Matice_OblastVyroby and supplies static methods that list
 * areas, save one by upsert and delete one. The department used for listing and saving comes from
 * Settings.Default.idUseku, not from the object's idUseku, so the current setting decides which
 * rows SelectOblastiVyrobyUseku sees and which department VlozitOblast writes. Each method opens
 * its own connection and catches every exception with a message box, returning what it had built
 * so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using Support;
using KompetencniMatice.ViewModels;
using KompetencniMatice.Properties;
using System.Windows;

namespace KompetencniMatice.Models
{
    public class OblastVyroby : ViewModelBase
    {
        private string _nazev;

        public int id { get; set; }
        /// <summary>
        /// Filled only by SelectVsechnyOblastiVyrobyZam from the Usek join. Both are plain
        /// auto-properties without change notification.
        /// </summary>
        public int idUseku { get; set; }
        public string nazevUseku { get; set; }
        public string nazev
        {
            get
            {
                return _nazev;
            }
            set
            {
                if (_nazev != value)
                {
                    _nazev = value;
                    OnPropertyChanged("nazev");
                }
            }
        }

        private int _idTypu;
        public int idTypu
        {
            get
            {
                return _idTypu;
            }
            set
            {
                if (_idTypu != value)
                {
                    _idTypu = value;
                    OnPropertyChanged("idTypu");
                }
            }
        }

        private string _barva;
        public string barva
        {
            get
            {
                return _barva;
            }
            set
            {
                if (_barva != value)
                {
                    _barva = value;
                    OnPropertyChanged("barva");
                }
            }
        }

        /// <summary>
        /// None of the methods below assign it, so it stays null until set from outside. Replacing
        /// the whole collection raises PropertyChanged, while changes inside it are reported by the
        /// collection itself.
        /// </summary>
        private ObservableCollection<Pracoviste> _seznamPracovist;
        public ObservableCollection<Pracoviste> seznamPracovist
        {
            get
            {
                return _seznamPracovist;
            }
            set
            {
                if (_seznamPracovist != value)
                {
                    _seznamPracovist = value;
                    OnPropertyChanged("seznamPracovist");
                }
            }
        }

        /// <summary>
        /// New objects start at true. SelectOblastiVyrobyUseku sets it to false on each loaded
        /// area, while SelectVsechnyOblastiVyrobyZam leaves the default.
        /// </summary>
        private bool _zobrazit = true;
        public bool zobrazit
        {
            get
            {
                return _zobrazit;
            }
            set
            {
                if (_zobrazit != value)
                {
                    _zobrazit = value;
                    OnPropertyChanged("zobrazit");
                }
            }
        }


        /// <summary>
        /// Loads the areas of the department in Settings.Default.idUseku. idUseku, nazevUseku and
        /// seznamPracovist are not set on the results.
        /// </summary>
        public static ObservableCollection<OblastVyroby> SelectOblastiVyrobyUseku()
        {
            ObservableCollection<OblastVyroby> kolekce = new ObservableCollection<OblastVyroby>();
            string sqlStr = "SELECT id, nazev, idTypu, barva FROM Matice_OblastVyroby " +
                            "WHERE idUseku = " + Settings.Default.idUseku.ToString();

            using (SqlConnection myConnection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    myConnection.Open();
                    SqlCommand myCommand = new SqlCommand(sqlStr, myConnection);
                    SqlDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        OblastVyroby oblast = new OblastVyroby();
                        oblast.id = myReader.GetInt32(0);
                        oblast.nazev = myReader.GetValue(1).ToString();
                        oblast.idTypu = myReader.GetInt32(2);
                        oblast.barva = myReader.GetValue(3).ToString();
                        oblast.zobrazit = false;
                        kolekce.Add(oblast);
                    }
                    myCommand.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    myConnection.Close();
                }
            }
            return kolekce;
        }

        /// <summary>
        /// Loads the listed areas from all departments, each with its department id and name from
        /// Usek. The sequence is enumerated twice, once by Count and once by foreach, so a lazily
        /// computed sequence is evaluated twice.
        /// </summary>
        public static ObservableCollection<OblastVyroby> SelectVsechnyOblastiVyrobyZam(IEnumerable<int> seznamOblasti)
        {
            ObservableCollection<OblastVyroby> kolekce = new ObservableCollection<OblastVyroby>();
            // With no ids the loop would add nothing, and Remove would strip the " (" so the text
            // ends in "IN )". Returning an empty collection first avoids sending that invalid
            // query.
            if (seznamOblasti.Count() == 0) return kolekce;
            string sqlStr = "SELECT a.id, a.nazev, a.idTypu, a.barva, b.id, b.nazev FROM Matice_OblastVyroby AS a JOIN Usek AS b ON a.idUseku = b.id WHERE a.id IN (";
            foreach (int idOblasti in seznamOblasti)
            {
                sqlStr += idOblasti.ToString() + ", ";
            }
            // Drops the trailing ", " left by the loop. For ids 3 and 7 the text goes from "IN (3,
            // 7, " to "IN (3, 7", and " ) " then closes the list. Duplicate ids only repeat a
            // value inside IN.
            sqlStr = sqlStr.Remove(sqlStr.Length - 2);
            sqlStr += " ) ";
            using (SqlConnection myConnection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    myConnection.Open();
                    SqlCommand myCommand = new SqlCommand(sqlStr, myConnection);
                    SqlDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        OblastVyroby oblast = new OblastVyroby();
                        oblast.id = myReader.GetInt32(0);
                        oblast.nazev = myReader.GetValue(1).ToString();
                        oblast.idTypu = myReader.GetInt32(2);
                        oblast.barva = myReader.GetValue(3).ToString();
                        oblast.idUseku = myReader.GetInt32(4);
                        oblast.nazevUseku = myReader.GetValue(5).ToString();
                        kolekce.Add(oblast);
                    }
                    myCommand.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    myConnection.Close();
                }
            }
            return kolekce;
        }


        /// <summary>
        /// Upserts by id in one batch: it updates the row with this id, and if none matched,
        /// inserts a new one. idUseku always comes from settings, so saving an existing area moves
        /// it into the current department. Returns the same instance it was given, changed in
        /// place.
        /// </summary>
        public static OblastVyroby VlozitOblast(OblastVyroby oblast)
        {
            string sqlStr = "UPDATE Matice_OblastVyroby SET nazev=@nazev, idTypu=@idTypu, idUseku=@idUseku, barva=@barva WHERE id = " + oblast.id.ToString() + 
                            " IF @@ROWCOUNT=0 " +
                            "INSERT INTO Matice_OblastVyroby (nazev, idTypu, idUseku, barva) " +
                            "VALUES (@nazev, @idTypu, @idUseku, @barva) " +
                            "SELECT SCOPE_IDENTITY();";
            using (SqlConnection myConnection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    myConnection.Open();
                    SqlCommand myCommand = new SqlCommand(sqlStr, myConnection);
                    myCommand.Parameters.AddWithValue("@nazev", oblast.nazev);
                    myCommand.Parameters.AddWithValue("@idTypu", oblast.idTypu);
                    myCommand.Parameters.AddWithValue("@idUseku", Settings.Default.idUseku);
                    myCommand.Parameters.AddWithValue("@barva", oblast.barva);
                    // For an existing id only the UPDATE branch runs and SCOPE_IDENTITY yields
                    // NULL, so the id is kept. If the id no longer exists, the batch inserts a new
                    // row and the object takes its id.
                    object noveId = myCommand.ExecuteScalar();
                    if (noveId != DBNull.Value) oblast.id = Convert.ToInt32(noveId);
                    myCommand.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                }
                finally
                {
                    myConnection.Close();
                }
            }
            return oblast;
        }

        /// <summary>
        /// Deletes the area row and, in the same batch, every row of the same table whose idMasky
        /// equals that id. Returns false only when an exception was shown, so a delete that matched
        /// nothing still returns true.
        /// </summary>
        public static bool SmazatOblast(int idOblasti)
        {
            string sqlStr = "DELETE FROM Matice_OblastVyroby WHERE id = " + idOblasti.ToString() +
                            " DELETE FROM Matice_OblastVyroby WHERE idMasky = " + idOblasti.ToString();
            using (SqlConnection myConnection = new SqlConnection(ConnectionString.connectionString))
            {
                try
                {
                    myConnection.Open();
                    SqlCommand myCommand = new SqlCommand(sqlStr, myConnection);
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problém s připojením");
                    // The finally block still runs after this return, so the connection is closed
                    // before false reaches the caller.
                    return false;
                }
                finally
                {
                    myConnection.Close();
                }
            }
            return true;
        }

    }
}
