/*
 * The one way into MySQL for the repositories and forms. The connection string is the one that
 * SetupForm saves to db_config.txt in the working folder, read on first use (empty while the file is
 * missing, so every call fails), or the one set with SetConnectionStringDirect. Every call opens its own connection and closes it before returning,
 * unless it is given a transaction, whose connection it then runs on;
 * parameter values that are null are sent as SQL NULL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using MySql.Data.MySqlClient;

namespace FastFoodSystem.DAL
{
    public static class DatabaseHelper
    {
        private const string ConfigFile = "db_config.txt";

        private static string _connectionString;

        public static string ConnectionString
        {
            get
            {
                if (_connectionString == null)
                {
                    _connectionString = File.Exists(ConfigFile) ? File.ReadAllText(ConfigFile).Trim() : "";
                }
                return _connectionString;
            }
        }

        public static void SetConnectionStringDirect(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// A new, unopened connection; the caller opens and disposes it.
        /// </summary>
        public static MySqlConnection GetConnection()
        {
            return new MySqlConnection(ConnectionString);
        }

        public static bool TestConnection(out string error)
        {
            try
            {
                using (var conn = GetConnection())
                {
                    conn.Open();
                }
                error = null;
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        public static DataTable ExecuteQuery(string sql, Dictionary<string, object> parameters = null)
        {
            using (var conn = GetConnection())
            using (var cmd = CreateCommand(sql, conn, parameters))
            using (var adapter = new MySqlDataAdapter(cmd))
            {
                var dt = new DataTable();
                adapter.Fill(dt);
                return dt;
            }
        }

        public static int ExecuteNonQuery(string sql, Dictionary<string, object> parameters = null, MySqlTransaction transaction = null)
        {
            using (var conn = transaction == null ? GetConnection() : null)
            using (var cmd = CreateCommand(sql, conn ?? transaction.Connection, parameters))
            {
                cmd.Transaction = transaction;
                conn?.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        public static object ExecuteScalar(string sql, Dictionary<string, object> parameters = null, MySqlTransaction transaction = null)
        {
            using (var conn = transaction == null ? GetConnection() : null)
            using (var cmd = CreateCommand(sql, conn ?? transaction.Connection, parameters))
            {
                cmd.Transaction = transaction;
                conn?.Open();
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Runs the schema script as the given server account; the script creates and selects the
        /// database itself.
        /// </summary>
        public static void InitializeDatabase(string server, string port, string user, string password, string sqlFilePath)
        {
            var builder = new MySqlConnectionStringBuilder
            {
                Server = server,
                Port = uint.Parse(port),
                UserID = user,
                Password = password,
                CharacterSet = "utf8mb4"
            };
            using (var conn = new MySqlConnection(builder.ConnectionString))
            {
                conn.Open();
                new MySqlScript(conn, File.ReadAllText(sqlFilePath)).Execute();
            }
        }

        private static MySqlCommand CreateCommand(string sql, MySqlConnection conn, Dictionary<string, object> parameters)
        {
            var cmd = new MySqlCommand(sql, conn);
            if (parameters != null)
            {
                foreach (var p in parameters)
                {
                    cmd.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
                }
            }
            return cmd;
        }
    }
}
