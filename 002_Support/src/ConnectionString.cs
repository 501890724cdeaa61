/*
 * Supplies fixed SQL Server connection strings through static read-only properties, so callers
 * need no instance.
 */
namespace Support
{
    public class ConnectionString
    {
        /// <summary>
        /// Persist Security Info=False keeps the password out of the connection's reported string
        /// once it opens.
        /// </summary>
        public static string connectionString { get { return "Data Source=db.example, 1433;Initial Catalog=eTrainingQ; Persist Security Info=False; user id=eTrainingUsr; password=<DB_PASSWORD>; Encrypt=True";} }
        public static string connectionStringTestDB { get { return "Data Source=db.example, 1433;Initial Catalog=eTrainingQ; Persist Security Info=False; user id=eTrainingUsr; password=<DB_PASSWORD>; Encrypt=True"; } }
    }

}
