// Stand-in for Microsoft Jet through System.Data.OleDb, which does not exist under Mono: only the
// members SolvoTor calls, handing on to SQLite (Mono.Data.Sqlite) on the file that "Data Source"
// names, so SolvoTorDB.mdb is an SQLite file.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal readonly SqliteConnection Connection = new SqliteConnection();

        public string ConnectionString
        {
            set
            {
                // As with Jet, a file that does not exist is an error and is not created.
                DbConnectionStringBuilder jet = new DbConnectionStringBuilder();
                jet.ConnectionString = value;
                SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
                sqlite.DataSource = (string)jet["Data Source"];
                sqlite.FailIfMissing = true;
                Connection.ConnectionString = sqlite.ConnectionString;
            }
        }

        public void Open() { Connection.Open(); }

        public void Close() { Connection.Close(); }
    }

    public class OleDbCommand : IDisposable
    {
        private readonly SqliteCommand command;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            command = new SqliteCommand(cmdText, connection.Connection);
            Parameters = new OleDbParameterCollection(command);
        }

        public OleDbParameterCollection Parameters { get; private set; }

        public OleDbDataReader ExecuteReader() { return new OleDbDataReader(command.ExecuteReader()); }

        public int ExecuteNonQuery() { return command.ExecuteNonQuery(); }

        public void Dispose() { command.Dispose(); }
    }

    public class OleDbParameterCollection
    {
        private readonly SqliteCommand command;

        internal OleDbParameterCollection(SqliteCommand command) { this.command = command; }

        // OLE DB binds "?" markers by position, so the name is not handed on.
        public void AddWithValue(string parameterName, object value)
        {
            SqliteParameter parameter = new SqliteParameter();
            parameter.Value = value;
            command.Parameters.Add(parameter);
        }
    }

    public class OleDbDataReader
    {
        private readonly SqliteDataReader reader;

        internal OleDbDataReader(SqliteDataReader reader) { this.reader = reader; }

        public bool Read() { return reader.Read(); }

        public object this[string name] { get { return reader[name]; } }

        public void Close() { reader.Close(); }
    }
}
