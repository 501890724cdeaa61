/*
 * Holds one row of table Inzerat_Cas, an integer id and a text value, as a bindable object,
 * together with static methods that read all rows, insert a row, update one and delete one. Each
 * database method opens its own SQL Server connection from the shared connection string. Each one
 * catches any exception, shows its message in a message box and then returns normally. Callers
 * therefore get a partial or empty list, a zero id or no signal at all instead of an exception.
 */
using KompetencniMatice.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;

namespace KompetencniMatice.Models
{
    /// <summary>
    /// Derives from ViewModelBase so that bound views learn about changes to cas through
    /// OnPropertyChanged; id raises no notification.
    /// </summary>
    public class Cas : ViewModelBase
    {
        public int id { get; set; }

        private string _cas;
        public string cas
        {
            get { return _cas; }
            set
            {
                // An equal value returns early, so setting the same text twice raises
                // PropertyChanged only once.
                if (_cas == value)
                    return;

                _cas = value;
                OnPropertyChanged("cas");
            }
        }

        #region constructors
        public Cas()
        {

        }

        /// <summary>
        /// Copy constructor that copies both fields into a new object, so edits to the copy leave
        /// the source object unchanged.
        /// </summary>
        public Cas(Cas cas)
        {
            this.id = cas.id;
            this.cas = cas.cas;
        }
        #endregion

        #region functions
        public static ObservableCollection<Cas> SelectCasy()
        {
            ObservableCollection<Cas> casy = new ObservableCollection<Cas>();
            // The query has no ORDER BY, so rows arrive in whatever order the database returns
            // them.
            string selectStr = "SELECT id, cas FROM Inzerat_Cas";

            using (SqlConnection myConn = new SqlConnection(Support.ConnectionString.connectionString))
            {
                try
                {
                    myConn.Open();

                    SqlCommand myCommand = new SqlCommand(selectStr, myConn);
                    SqlDataReader dataReader = myCommand.ExecuteReader();
                    while (dataReader.Read())
                    {
                        Cas cas = new Cas();
                        cas.id = dataReader.GetInt32(0);
                        // A DBNull value becomes an empty string through ToString instead of
                        // throwing.
                        cas.cas = dataReader.GetValue(1).ToString();
                        casy.Add(cas);
                    }

                    myCommand.Dispose();
                }
                catch (Exception error)
                {
                    // If reading fails partway, the rows added so far stay in the collection that
                    // is returned.
                    MessageBox.Show(error.Message, "Problém s připojením");
                }
                finally
                {
                    myConn.Close();
                }
            }

            return casy;
        }

        public static int VlozitCas(Cas cas)
        {
            // The INSERT and SELECT SCOPE_IDENTITY() run as one batch, so ExecuteScalar returns
            // the identity generated for this new row.
            string qry = "INSERT INTO Inzerat_Cas (cas) VALUES (@cas) SELECT SCOPE_IDENTITY();";
            int result = 0;

            using (SqlConnection myConn = new SqlConnection(Support.ConnectionString.connectionString))
            {
                try
                {
                    myConn.Open();

                    SqlCommand myCommand = new SqlCommand(qry, myConn);
                    myCommand.Parameters.AddWithValue("@cas", cas.cas);

                    // result stays 0 when any step throws, so a return of 0 means that no id was
                    // obtained.
                    result = Convert.ToInt32(myCommand.ExecuteScalar());

                    myCommand.Dispose();
                }
                catch (Exception error)
                {
                    MessageBox.Show(error.Message, "Problém s připojením");
                }
                finally
                {
                    myConn.Close();
                }
                return result;
            }
        }

        public static void UpravitCas(Cas cas)
        {
            // The text goes in as the @cas parameter and the integer id is appended to the SQL; an
            // id that matches no row changes nothing and shows no message.
            string qry = "UPDATE Inzerat_Cas SET cas=@cas WHERE id = " + cas.id.ToString() + ";";
            
            using (SqlConnection myConn = new SqlConnection(Support.ConnectionString.connectionString))
            {
                try
                {
                    myConn.Open();

                    SqlCommand myCommand = new SqlCommand(qry, myConn);
                    myCommand.Parameters.AddWithValue("@cas", cas.cas);

                    myCommand.ExecuteNonQuery();

                    myCommand.Dispose();
                }
                catch (Exception error)
                {
                    MessageBox.Show(error.Message, "Problém s připojením");
                }
                finally
                {
                    myConn.Close();
                }
            }
        }

        public static void SmazatCas(Cas cas)
        {
            // T-SQL accepts DELETE without FROM; a missing id affects zero rows and gives no
            // feedback.
            string qry = "DELETE Inzerat_Cas WHERE id = " + cas.id.ToString();

            using (SqlConnection myConn = new SqlConnection(Support.ConnectionString.connectionString))
            {
                try
                {
                    myConn.Open();

                    SqlCommand myCommand = new SqlCommand(qry, myConn);

                    myCommand.ExecuteNonQuery();

                    myCommand.Dispose();
                }
                catch (Exception error)
                {
                    MessageBox.Show(error.Message, "Problém s připojením");
                }
                finally
                {
                    myConn.Close();
                }
            }
        }
        #endregion
    }
}
