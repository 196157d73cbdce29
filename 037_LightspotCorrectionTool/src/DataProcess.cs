/*
 * Loads and saves LED correction coefficients in the SQLite correction databases older than V4,
 * through one shared instance. Each public method takes the instance lock, opens or reuses the
 * connection for the path with Open, then reads or writes through the static helpers Load and
 * Save. Cabinet and screen databases each keep their own connection, which stays open across calls
 * until closeDataBase or a call with another path replaces it. Coefficient blobs are checked
 * against cols × rows × 18 bytes before they are converted or stored.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using Nova.Correct.Application;
using SyveTra.GigabitSystem.Log;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// The correction databases before V4, SQLite files: a cabinet database holds the table
    /// CabinetCoefs (CabinetName, Cols, Rows, Coefs), a screen database the one row of ScreenCoefs
    /// (Cols, Rows, Coefs); Coefs are 9 a LED, row by row, two bytes each, low byte first. The
    /// database last loaded of each kind stays open until closeDataBase.
    /// </summary>
    public class DataProcess
    {
        /// <summary>
        /// Every caller shares this one instance, so the single lock below serialises all database
        /// use in the class.
        /// </summary>
        private static readonly DataProcess _instance = new DataProcess();

        private readonly object _lock = new object();
        /// <summary>
        /// Set by Open on first use and reused for later calls on the same path; closeDataBase, or
        /// a call with a different path, disposes it.
        /// </summary>
        private SqliteConnection _cabinetDb;
        private SqliteConnection _screenDb;

        public static DataProcess getInstance()
        {
            return _instance;
        }

        /// <summary>The cabinets of the database at path, with the size and coefficients of the first.</summary>
        public bool loadCabinetDataFromDb(string path, out List<CainetCorrectInfo> cabinets, ref int cols, ref int rows, ref ushort[] coefs)
        {
            // The list is created before anything can fail, so every false return still hands back
            // an empty list rather than null.
            cabinets = new List<CainetCorrectInfo>();
            lock (_lock)
            {
                try
                {
                    var command = Open(ref _cabinetDb, path).CreateCommand();
                    command.CommandText = "SELECT CabinetName, Cols, Rows FROM CabinetCoefs ORDER BY rowid";
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            cabinets.Add(new CainetCorrectInfo { CabinetName = reader.GetString(0), Cols = reader.GetInt32(1), Rows = reader.GetInt32(2) });
                        }
                    }
                    if (cabinets.Count == 0)
                    {
                        return false;
                    }
                    // cols and rows are taken from the first cabinet even when its coefficients
                    // then fail to load; coefs is replaced only when Load succeeds.
                    cols = cabinets[0].Cols;
                    rows = cabinets[0].Rows;
                    return Load(_cabinetDb, "SELECT Coefs FROM CabinetCoefs WHERE CabinetName = $name", cabinets[0].CabinetName, cols, rows, ref coefs);
                }
                catch (SqliteException ex)
                {
                    SystemLogCtrl.Error("DataProcess >> " + ex.Message);
                    return false;
                }
            }
        }

        /// <summary>The coefficients of cabinet name (of cols × rows LEDs) in the database at path.</summary>
        public bool loadCabinetDataFromDb(string path, string name, int cols, int rows, ref ushort[] coefs)
        {
            lock (_lock)
            {
                try
                {
                    return Load(Open(ref _cabinetDb, path), "SELECT Coefs FROM CabinetCoefs WHERE CabinetName = $name", name, cols, rows, ref coefs);
                }
                catch (SqliteException ex)
                {
                    SystemLogCtrl.Error("DataProcess >> " + ex.Message);
                    return false;
                }
            }
        }

        /// <summary>The size and coefficients of the screen database at path.</summary>
        public bool loadScreenDataFromDb(string path, ref int cols, ref int rows, ref ushort[] coefs)
        {
            lock (_lock)
            {
                try
                {
                    var command = Open(ref _screenDb, path).CreateCommand();
                    command.CommandText = "SELECT Cols, Rows FROM ScreenCoefs";
                    using (var reader = command.ExecuteReader())
                    {
                        // Only the first row is read; an empty table returns false and leaves cols
                        // and rows as they were.
                        if (!reader.Read())
                        {
                            return false;
                        }
                        cols = reader.GetInt32(0);
                        rows = reader.GetInt32(1);
                    }
                    return Load(_screenDb, "SELECT Coefs FROM ScreenCoefs", null, cols, rows, ref coefs);
                }
                catch (SqliteException ex)
                {
                    SystemLogCtrl.Error("DataProcess >> " + ex.Message);
                    return false;
                }
            }
        }

        public bool saveCabinetData(string path, string name, int cols, int rows, ushort[] coefs)
        {
            lock (_lock)
            {
                // The update also matches the stored Cols and Rows, so saving with a different
                // size changes no row and returns false.
                return Save(ref _cabinetDb, path, "UPDATE CabinetCoefs SET Coefs = $coefs WHERE CabinetName = $name AND Cols = $cols AND Rows = $rows",
                    name, cols, rows, coefs);
            }
        }

        public bool saveScreenData(string path, int cols, int rows, ushort[] coefs)
        {
            lock (_lock)
            {
                return Save(ref _screenDb, path, "UPDATE ScreenCoefs SET Coefs = $coefs WHERE Cols = $cols AND Rows = $rows", null, cols, rows, coefs);
            }
        }

        /// <summary>Closes the cabinet database (isCabinet) or the screen database.</summary>
        public void closeDataBase(bool isCabinet)
        {
            lock (_lock)
            {
                if (isCabinet)
                {
                    _cabinetDb?.Dispose();
                    _cabinetDb = null;
                }
                else
                {
                    _screenDb?.Dispose();
                    _screenDb = null;
                }
            }
        }

        /// <summary>The connection to path, reopened when it was to another file.</summary>
        private static SqliteConnection Open(ref SqliteConnection connection, string path)
        {
            // Comparing DataSource lets repeated calls on the same file reuse the open connection
            // instead of reopening it.
            if (connection != null && connection.DataSource == path)
            {
                return connection;
            }
            connection?.Dispose();
            // ReadWrite mode does not create a missing file, so a path that does not exist makes
            // Open throw SqliteException, which the callers log and turn into false.
            connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Mode = SqliteOpenMode.ReadWrite, Pooling = false }.ToString());
            connection.Open();
            return connection;
        }

        private static bool Load(SqliteConnection connection, string sql, string name, int cols, int rows, ref ushort[] coefs)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            // $name is bound even for the screen query, which uses no such parameter; a null name
            // is passed as DBNull.
            command.Parameters.AddWithValue("$name", (object)name ?? DBNull.Value);
            byte[] data = command.ExecuteScalar() as byte[];
            // The blob must hold exactly 18 bytes a LED: 4 × 2 LEDs need 144 bytes, which become
            // 72 coefficients.
            if (data == null || data.Length != cols * rows * 18)
            {
                return false;
            }
            coefs = new ushort[cols * rows * 9];
            // BlockCopy reads the bytes as ushorts in the machine's byte order, which is low byte
            // first on little-endian hardware.
            Buffer.BlockCopy(data, 0, coefs, 0, data.Length);
            return true;
        }

        private static bool Save(ref SqliteConnection connection, string path, string sql, string name, int cols, int rows, ushort[] coefs)
        {
            try
            {
                var command = Open(ref connection, path).CreateCommand();
                command.CommandText = sql;
                command.Parameters.AddWithValue("$coefs", Nova.Lct.Framework.Common.CommonHelper.UshortArrayToByteArray(coefs));
                command.Parameters.AddWithValue("$name", (object)name ?? DBNull.Value);
                command.Parameters.AddWithValue("$cols", cols);
                command.Parameters.AddWithValue("$rows", rows);
                // The length check runs first, so a coefficient array of the wrong size is never
                // written; the result is true only when exactly one row changed.
                return coefs.Length == cols * rows * 9 && command.ExecuteNonQuery() == 1;
            }
            catch (SqliteException ex)
            {
                SystemLogCtrl.Error("DataProcess >> " + ex.Message);
                return false;
            }
        }
    }
}
