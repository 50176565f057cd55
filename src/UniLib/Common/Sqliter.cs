using Microsoft.Data.Sqlite;

namespace UniLib.Common
{
    public class SqliteBase
    {
        /// <summary>
        /// The SQLite file that every query opens.
        /// </summary>
        public static string DbPath { get; set; }

        protected SqliteConnection Open()
        {
            var connection = new SqliteConnection("Data Source=" + mConfig.FixPath(DbPath));
            connection.Open();
            return connection;
        }
    }

    /// <summary>
    /// A row of the ServiceData table: a module's name and its serial number.
    /// </summary>
    public class ServiceData
    {
        public string Name { get; set; }
        public string SN { get; set; }
    }

    public class Sqliter : SqliteBase
    {
        private static readonly Sqliter _instance = new Sqliter();

        static Sqliter()
        {
            SQLitePCL.Batteries_V2.Init();
        }

        public static Sqliter GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// The service row of that name; SN is null when there is none. The table is made when missing.
        /// </summary>
        public ServiceData GetServiceData(string name)
        {
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(mConfig.FixPath(DbPath)));
            using (var connection = Open())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "CREATE TABLE IF NOT EXISTS ServiceData (Name TEXT PRIMARY KEY, SN TEXT);" +
                                      "SELECT SN FROM ServiceData WHERE Name = $name;";
                command.Parameters.AddWithValue("$name", name);
                return new ServiceData { Name = name, SN = command.ExecuteScalar() as string };
            }
        }
    }
}
