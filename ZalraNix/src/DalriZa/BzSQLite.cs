/*
 * Runs SQL against a local SQLite file and returns row counts, scalars, DataTables or DataSets,
 * plus helpers that turn a JObject or Hashtable into named parameters. Every query method opens
 * its own connection for one call and disposes it. It uses either a passed connection string or
 * the shared connectionString, which the static constructor sets once. The Build*Command helpers
 * attach parameters and replace null input values with DBNull. The methods named Proc run their
 * name argument as plain SQL text, like the others.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SQLite;
using Newtonsoft.Json.Linq;

namespace DalriZa
{
    public static class BzSQLite
    {
        static BzSQLite()
        {
            // Resolved from the current directory when the type is initialized, so a later change
            // of working directory does not move the database; assign connectionString to point at
            // another file.
            connectionString = "Data Source=" + System.IO.Directory.GetCurrentDirectory() + "\\DB\\PickDb.db;Version=3;";

        }
        public static string connectionString { get; set; }
        /// <summary>
        /// SQLite has no stored procedures, so storedProcName is run as SQL text with
        /// CommandType.Text. Null entries in parameters are skipped. An Input or InputOutput
        /// parameter whose Value is null is changed in place to DBNull.Value so it binds as SQL
        /// NULL, and the caller's parameter object keeps that change.
        /// </summary>
        public static SQLiteCommand BuildProcCommand(SQLiteConnection connection, string storedProcName,
            SQLiteParameter[] parameters)
        {
            var command = new SQLiteCommand(storedProcName, connection) { CommandType = CommandType.Text };
            if (parameters != null)
            {
                foreach (var p in parameters)
                {
                    if (p == null) continue;
                    if ((p.Direction == ParameterDirection.InputOutput || p.Direction == ParameterDirection.Input) &&
                        (p.Value == null))
                    {
                        p.Value = DBNull.Value;
                    }

                    command.Parameters.Add(p);
                }
            }
            return command;
        }

        /// <summary>
        /// Fills an existing command passed by ref: it sets CommandText and appends parameters with
        /// the same null handling as BuildProcCommand. It leaves the connection and CommandType as
        /// they were, so the caller must have set them.
        /// </summary>
        public static void BuildQueryCommand(ref SQLiteCommand comm, string strSQL,
            SQLiteParameter[] parameters)
        {
            comm.CommandText = strSQL;

            if (parameters != null)
            {
                foreach (var parm in parameters)
                {
                    if (parm == null) continue;
                    if ((parm.Direction == ParameterDirection.InputOutput || parm.Direction == ParameterDirection.Input) &&
                        (parm.Value == null))
                    {
                        parm.Value = DBNull.Value;
                    }

                    comm.Parameters.Add(parm);
                }
            }
        }

        public static SQLiteCommand BuildTextCommand(SQLiteConnection connection, string strSQL,
            SQLiteParameter[] parameters)
        {
            var command = new SQLiteCommand(strSQL, connection) { CommandType = CommandType.Text };
            if (parameters != null)
            {
                foreach (var p in parameters)
                {
                    if (p == null) continue;
                    if ((p.Direction == ParameterDirection.InputOutput || p.Direction == ParameterDirection.Input) &&
                        (p.Value == null))
                    {
                        p.Value = DBNull.Value;
                    }

                    command.Parameters.Add(p);
                }
            }

            return command;
        }

        public static int ExecuteProc(string storedProcName)
        {
            return ExecuteProc(storedProcName, connectionString);
        }

        /// <summary>
        /// Runs storedProcName as SQL with no parameters and returns the affected-row count from
        /// ExecuteNonQuery; a SQLiteException propagates after the using blocks dispose the command
        /// and connection.
        /// </summary>
        public static int ExecuteProc(string storedProcName, string _connectionString)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                using (var command = new SQLiteCommand(storedProcName, connection))
                {
                    command.CommandType = CommandType.Text;
                    var rowsAffected = command.ExecuteNonQuery();
                    connection.Close();
                    return rowsAffected;
                }
            }
        }

        public static int ExecuteProc(string storedProcName, SQLiteParameter[] parameters)
        {

            return ExecuteProc(storedProcName, parameters, connectionString);
        }

        /// <summary>
        /// Parameters go through BuildProcCommand, so null input values are rewritten to DBNull on
        /// the caller's own parameter objects.
        /// </summary>
        public static int ExecuteProc(string storedProcName, SQLiteParameter[] parameters, string _connectionString)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();

                using (var command = BuildProcCommand(connection, storedProcName, parameters))
                {
                    var rowsAffected = command.ExecuteNonQuery();
                    connection.Close();
                    return rowsAffected;
                }
            }
        }

        public static int ExecuteSql(string strSQL)
        {

            return ExecuteSql(strSQL, connectionString);
        }

        /// <summary>
        /// Open is inside the try, so a failure to open is caught as well; a SQLiteException is
        /// rethrown to the caller, and both using blocks still dispose the command and connection.
        /// </summary>
        public static int ExecuteSql(string strSQL, string _connectionString)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            using (var cmd = new SQLiteCommand(strSQL, connection))
            {
                try
                {
                    connection.Open();
                    return cmd.ExecuteNonQuery();
                }
                catch (SQLiteException E)
                {
                    connection.Close();
                    throw E;
                }
            }
        }

        public static int ExecuteSql(string strSQL, SQLiteParameter[] parameters)
        {
            return ExecuteSql(strSQL, parameters, connectionString);
        }

        /// <summary>
        /// Same as the parameterless form, but parameters are bound through BuildTextCommand.
        /// </summary>
        public static int ExecuteSql(string strSQL, SQLiteParameter[] parameters, string _connectionString)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            using (var cmd = BuildTextCommand(connection, strSQL, parameters))
            {
                try
                {
                    connection.Open();
                    return cmd.ExecuteNonQuery();
                }
                catch (SQLiteException E)
                {
                    connection.Close();
                    throw E;
                }
            }
        }


        public static DataSet GetDataSet(string strSQL)
        {
            return GetDataSet(strSQL, connectionString);
        }

        /// <summary>
        /// Fills a DataSet whose result table is named ds; a batch of several SELECTs adds further
        /// tables named ds1, ds2 and so on. A SQLiteException is replaced by a plain Exception
        /// carrying only its message, so a caller catching SQLiteException will not see it here.
        /// </summary>
        public static DataSet GetDataSet(string strSQL, string _connectionString)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                var ds = new DataSet();
                try
                {
                    connection.Open();
                    using (var command = new SQLiteDataAdapter(strSQL, connection))
                        command.Fill(ds, "ds");

                }
                catch (SQLiteException ex)
                {
                    throw new Exception(ex.Message);
                }

                return ds;
            }
        }

        public static DataSet GetDataSet(string strSQL, SQLiteParameter[] parameters)
        {
            return GetDataSet(strSQL, parameters, connectionString);
        }

        /// <summary>
        /// Unlike the parameterless form there is no catch, so SQLiteException reaches the caller
        /// unchanged, and Fill names the table Table.
        /// </summary>
        public static DataSet GetDataSet(string strSQL, SQLiteParameter[] parameters, string _connectionString)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                var ds = new DataSet();
                connection.Open();
                using (var command = new SQLiteDataAdapter
                {
                    SelectCommand = BuildTextCommand(connection, strSQL, parameters)
                })
                    command.Fill(ds);
                connection.Close();

                return ds;
            }
        }

        /// <summary>
        /// Delegates to the two-argument overload with the shared connectionString.
        /// </summary>
        public static DataTable GetDataTable(string strSQL)
        {
            return GetDataTable(strSQL, connectionString);
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<T> GetList<T>(string strSQL) where T : class, new()
        {
            // Rows are mapped to T by ZalraNix.Helper.ModelConvetor, using the default connection
            // string.
            return ZalraNix.Helper.ModelConvetor.ConvertToModel<T>(GetDataTable(strSQL, connectionString));
        }
        /// <summary>
        /// Same open, fill and exception wrapping as GetDataSet(strSQL, _connectionString), but
        /// fills a single DataTable, so only the first result set of a batch is loaded.
        /// </summary>
        public static DataTable GetDataTable(string strSQL, string _connectionString)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                var ds = new DataTable();
                try
                {
                    connection.Open();
                    using (var command = new SQLiteDataAdapter(strSQL, connection))
                        command.Fill(ds);
                }
                catch (SQLiteException ex)
                {
                    throw new Exception(ex.Message);
                }

                return ds;
            }
        }

        public static DataTable GetDataTable(string strSQL, SQLiteParameter[] parameters)
        {
            return GetDataTable(strSQL, parameters, connectionString);
        }

        /// <summary>
        /// Parameter version with no catch; SQLiteException propagates unchanged.
        /// </summary>
        public static DataTable GetDataTable(string strSQL, SQLiteParameter[] parameters, string _connectionString)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                var ds = new DataTable();
                connection.Open();
                using (var command = new SQLiteDataAdapter
                {
                    SelectCommand = BuildTextCommand(connection, strSQL, parameters)
                })
                    command.Fill(ds);
                connection.Close();

                return ds;
            }
        }

        /// <summary>
        /// 根据JObject转换为 SQLiteParameter[]
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static SQLiteParameter[] GetParameter(JObject args)
        {
            // Each property becomes a parameter named @ plus its key. A null or empty JObject
            // gives an empty array, which the Build*Command helpers accept as no parameters.
            if (args == null || args.Count == 0)
            {
                return new SQLiteParameter[] { };
            }
            else
            {
                SQLiteParameter[] sps = new SQLiteParameter[args.Count];
                int index = 0;
                foreach (var item in args)
                {
                    // Every value is bound as text: {"id":5,"name":"a"} gives @id = "5" and @name
                    // = "a". A nested object or array becomes its JSON text, and a JSON null
                    // becomes empty text rather than SQL NULL.
                    object val = item.Value.ToString();
                    if (val != null && string.IsNullOrEmpty(val.ToString()))
                    {
                        val = "";
                    }
                    sps[index] = new SQLiteParameter("@" + item.Key.ToString(), val);
                    index++;
                }
                return sps;
            }

        }

        /// <summary>
        /// Values keep their own type, and keys get @ prepended. A value whose ToString is empty,
        /// DBNull.Value included, is bound as the empty string. A null value stays null and becomes
        /// DBNull later in BuildTextCommand. Entry order follows the Hashtable's enumeration, which
        /// does not affect named parameters.
        /// </summary>
        public  static SQLiteParameter[] GetParameter(System.Collections.Hashtable args)
        {
            if (args == null || args.Count == 0)
            {
                return new SQLiteParameter[] { };
            }
            else
            {
                SQLiteParameter[] sps = new SQLiteParameter[args.Count];
                int index = 0;
                foreach (DictionaryEntry item in args)
                {
                    object val = item.Value;
                    if (val != null && string.IsNullOrEmpty(val.ToString()))
                    {
                        val = "";
                    }
                    sps[index] = new SQLiteParameter("@" + item.Key.ToString(), val);
                    index++;
                }
                return sps;
            }
        }

        /// <summary>
        /// Unlike the collection overloads, name is used exactly as given; no @ is added.
        /// </summary>
        public static SQLiteParameter GetParameter(string name, object value, DbType type)
        {
            return new SQLiteParameter(name, type) { Value = value };
        }

        /// <summary>
        /// Same as the overload above, with size passed to the SQLiteParameter constructor.
        /// </summary>
        public static SQLiteParameter GetParameter(string name, object value, DbType type, int size)
        {
            return new SQLiteParameter(name, type, size) { Value = value };
        }
        

        public static DataSet GetProcDataSet(string storedProcName, SQLiteParameter[] parameters)
        {
            return GetProcDataSet(storedProcName, parameters, connectionString);
        }

        /// <summary>
        /// Runs storedProcName as SQL text with parameters bound by BuildProcCommand and fills a
        /// new DataSet; there is no catch, so SQLiteException propagates.
        /// </summary>
        public static DataSet GetProcDataSet(string storedProcName, SQLiteParameter[] parameters, string _connectionString)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                var ds = new DataSet();
                connection.Open();
                using (var command = new SQLiteDataAdapter
                {
                    SelectCommand = BuildProcCommand(connection, storedProcName, parameters)
                })
                    command.Fill(ds);
                connection.Close();

                return ds;
            }
        }

        public static DataTable GetProcDataTable(string storedProcName, SQLiteParameter[] parameters)
        {
            return GetProcDataTable(storedProcName, parameters, connectionString);
        }

        /// <summary>
        /// DataTable form of GetProcDataSet; only the first result set is loaded.
        /// </summary>
        public static DataTable GetProcDataTable(string storedProcName, SQLiteParameter[] parameters,
            string _connectionString)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                var ds = new DataTable();
                connection.Open();
                using (var command = new SQLiteDataAdapter
                {
                    SelectCommand = BuildProcCommand(connection, storedProcName, parameters)
                })
                    command.Fill(ds);
                connection.Close();

                return ds;
            }
        }

        public static object GetProcSingle(string storedProcName, SQLiteParameter[] parameters)
        {
            return GetProcSingle(storedProcName, parameters, connectionString);
        }

        /// <summary>
        /// ExecuteScalar returns the first column of the first row. An empty result and a SQL NULL
        /// both come back as null, so callers cannot tell the two apart. A SQLiteException is
        /// rethrown while the using blocks dispose the command and connection.
        /// </summary>
        public static object GetProcSingle(string storedProcName, SQLiteParameter[] parameters, string _connectionString)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            using (var cmd = BuildProcCommand(connection, storedProcName, parameters))
            {
                try
                {
                    connection.Open();
                    object obj = cmd.ExecuteScalar();
                    if (obj == null || obj == DBNull.Value)
                    {
                        return null;
                    }

                    return obj;
                }
                catch (SQLiteException E)
                {
                    connection.Close();
                    throw E;
                }
            }
        }

        public static object GetSingle(string strSQL)
        {
            return GetSingle(strSQL, connectionString);
        }

        /// <summary>
        /// Same null folding as GetProcSingle. For example, SELECT MAX(id) on an empty table yields
        /// SQL NULL and so returns null, as does a query that returns no rows.
        /// </summary>
        public static object GetSingle(string strSQL, string _connectionString)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            using (var cmd = new SQLiteCommand(strSQL, connection))
            {
                try
                {
                    connection.Open();
                    object obj = cmd.ExecuteScalar();
                    if (object.Equals(obj, null) || object.Equals(obj, DBNull.Value))
                    {
                        return null;
                    }

                    return obj;
                }
                catch (SQLiteException e)
                {
                    connection.Close();
                    throw e;
                }
            }
        }

        public static object GetSingle(string strSQL, SQLiteParameter[] parameters)
        {
            return GetSingle(strSQL, parameters, connectionString);
        }

        /// <summary>
        /// Parameterized form of GetSingle, with the same null folding.
        /// </summary>
        public static object GetSingle(string strSQL, SQLiteParameter[] parameters, string _connectionString)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            using (var cmd = BuildTextCommand(connection, strSQL, parameters))
            {
                try
                {
                    connection.Open();
                    object obj = cmd.ExecuteScalar();
                    if (object.Equals(obj, null) || object.Equals(obj, DBNull.Value))
                    {
                        return null;
                    }

                    return obj;
                }
                catch (SQLiteException E)
                {
                    connection.Close();
                    throw E;
                }
            }
        }
    }


}
