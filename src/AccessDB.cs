/*
 * Keeps one MySQL connection per DBManager and runs one parameterised command or query on it at a
 * time. A caller opens the connection, sizes the parameter array with CreateParameters, fills each
 * slot with AddParameters, and then calls ExecuteNonQuery or ExecuteDataSet. CreateCommand
 * attaches the whole array to the command. Both execute methods close the connection in a finally
 * block.
 */
using System.Configuration;
using System.Data;
using MySqlConnector;
namespace DataAccessLayer
{
    public class AccessDB
    {
        /// <summary>
        /// The SpecDB connection string is read when the AccessDB is built, so each new AccessDB
        /// has its own DBManager and its own connection.
        /// </summary>
        public DBManager dbManager = new DBManager(ConfigurationManager.ConnectionStrings["SpecDB"].ConnectionString);
    }
    // Runs one command at a time on a pooled connection; each Execute closes it again, and the
    // output values stay readable from Parameters.
    public class DBManager
    {
        MySqlConnection connection;
        public MySqlParameter[] Parameters { get; private set; }
        public DBManager(string connectionString)
        {
            connection = new MySqlConnection(connectionString);
        }
        public void Open()
        {
            // The state check lets a caller call Open on a connection that is already open without
            // MySqlConnection throwing.
            if (connection.State != ConnectionState.Open)
                connection.Open();
        }
        public void CreateParameters(int count)
        {
            // This replaces any earlier array, so the previous command's parameters are dropped.
            // Each slot stays null until AddParameters fills it.
            Parameters = new MySqlParameter[count];
        }
        public void AddParameters(int index, string name, object value, ParameterDirection direction, int size)
        {
            Parameters[index] = new MySqlParameter(name, value) { Direction = direction, Size = size };
        }
        MySqlCommand CreateCommand(CommandType type, string text)
        {
            MySqlCommand command = new MySqlCommand(text, connection) { CommandType = type };
            // Every slot of Parameters goes onto the command, so CreateParameters and
            // AddParameters have to run before either execute method.
            command.Parameters.AddRange(Parameters);
            return command;
        }
        public int ExecuteNonQuery(CommandType type, string text)
        {
            // The finally block closes the connection whether the command succeeds or throws.
            try
            {
                using (MySqlCommand command = CreateCommand(type, text))
                    return command.ExecuteNonQuery();
            }
            finally { connection.Close(); }
        }
        public DataSet ExecuteDataSet(CommandType type, string text)
        {
            DataSet DS = new DataSet();
            try
            {
                using (MySqlCommand command = CreateCommand(type, text))
                    new MySqlDataAdapter(command).Fill(DS);
            }
            finally { connection.Close(); }
            return DS;
        }
    }
}
