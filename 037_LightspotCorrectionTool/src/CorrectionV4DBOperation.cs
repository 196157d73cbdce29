using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using SyveTra.CorrectionProtocol;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.Log;

namespace CorrectionCoefAnalysis
{
    /// <summary>
    /// The fourth-generation correction database, an SQLite file: the table V4ScreenInfo
    /// (ScreenName, Width, Height, CoefType) lists its screens (or cabinets); V4Coefs (ScreenName,
    /// RowIndex, Data) holds each LED row of a screen, 9 coefficients a LED, two bytes each, low
    /// byte first. One database is open at a time.
    /// </summary>
    public static class CorrectionV4DBOperation
    {
        private static readonly object _lock = new object();
        private static SqliteConnection _connection;
        private static SqliteTransaction _transaction;

        /// <summary>Whether path is a V4 correction database.</summary>
        public static bool IsV4DB(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            try
            {
                using (var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Mode = SqliteOpenMode.ReadOnly, Pooling = false }.ToString()))
                {
                    connection.Open();
                    var command = connection.CreateCommand();
                    command.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = 'V4ScreenInfo'";
                    return Convert.ToInt32(command.ExecuteScalar()) > 0;
                }
            }
            catch (SqliteException)
            {
                return false;
            }
        }

        /// <summary>Opens the V4 database at path (closing the one open before); false when it is none.</summary>
        public static bool OpenDB(string path)
        {
            lock (_lock)
            {
                CloseDB();
                if (!IsV4DB(path))
                {
                    return false;
                }
                _connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
                _connection.Open();
                return true;
            }
        }

        public static void CloseDB()
        {
            lock (_lock)
            {
                _connection?.Dispose();
                _connection = null;
            }
        }

        /// <summary>
        /// The screens and coefficient kinds of the open database, with the size of screenName (of
        /// the first screen when it is empty); false when there is no such screen.
        /// </summary>
        public static bool GetDBInfo(out CommonDBInfo info, string screenName)
        {
            info = null;
            lock (_lock)
            {
                if (_connection == null)
                {
                    return false;
                }
                var found = new CommonDBInfo();
                var command = Command("SELECT ScreenName, Width, Height, CoefType FROM V4ScreenInfo ORDER BY rowid");
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string name = reader.GetString(0);
                        found.ScreenList.Add(name);
                        var type = (CoefType)reader.GetInt32(3);
                        if (!found.TypeList.Contains(type))
                        {
                            found.TypeList.Add(type);
                        }
                        if (found.ScreenList.Count == 1 && screenName == "" || name == screenName)
                        {
                            found.Width = reader.GetInt32(1);
                            found.Height = reader.GetInt32(2);
                        }
                    }
                }
                if (found.ScreenList.Count == 0 || screenName != "" && !found.ScreenList.Contains(screenName))
                {
                    return false;
                }
                info = found;
                return true;
            }
        }

        /// <summary>
        /// The coefficients of the width × height LEDs from (x, y) of screenName, row by row;
        /// false when the screen lacks them.
        /// </summary>
        public static bool ReadCoefs(string screenName, CoefType2 coefType, int x, int y, int width, int height, out ushort[] coefs)
        {
            coefs = null;
            lock (_lock)
            {
                ushort[] read = new ushort[width * height * 9];
                for (int row = 0; row < height; row++)
                {
                    byte[] data = ReadRow(screenName, y + row);
                    if (data == null || data.Length < (x + width) * 18)
                    {
                        return false;
                    }
                    Buffer.BlockCopy(data, x * 18, read, row * width * 18, width * 18);
                }
                coefs = read;
                return true;
            }
        }

        /// <summary>
        /// Writes data (the coefficients of width × height LEDs from (x, y), row by row, two bytes
        /// each, low byte first, as coefType says) into screenName; false when the screen lacks those LEDs.
        /// </summary>
        public static bool UpdateCoefs(string screenName, int x, int y, int width, int height, byte[] data, CoefType coefType)
        {
            lock (_lock)
            {
                if (_connection == null || data == null || data.Length < width * height * 18)
                {
                    return false;
                }
                using (_transaction = _connection.BeginTransaction())
                {
                    for (int row = 0; row < height; row++)
                    {
                        byte[] stored = ReadRow(screenName, y + row);
                        if (stored == null || stored.Length < (x + width) * 18)
                        {
                            return false;
                        }
                        Buffer.BlockCopy(data, row * width * 18, stored, x * 18, width * 18);
                        var command = Command("UPDATE V4Coefs SET Data = $data WHERE ScreenName = $name AND RowIndex = $row");
                        command.Parameters.AddWithValue("$data", stored);
                        command.Parameters.AddWithValue("$name", screenName);
                        command.Parameters.AddWithValue("$row", y + row);
                        command.ExecuteNonQuery();
                    }
                    _transaction.Commit();
                }
                return true;
            }
        }

        private static byte[] ReadRow(string screenName, int row)
        {
            if (_connection == null)
            {
                SystemLogCtrl.Error("CorrectionV4DBOperation >> no database open");
                return null;
            }
            var command = Command("SELECT Data FROM V4Coefs WHERE ScreenName = $name AND RowIndex = $row");
            command.Parameters.AddWithValue("$name", screenName);
            command.Parameters.AddWithValue("$row", row);
            return command.ExecuteScalar() as byte[];
        }

        /// <summary>A command on the open database, in the transaction under way (if any).</summary>
        private static SqliteCommand Command(string sql)
        {
            var command = _connection.CreateCommand();
            command.CommandText = sql;
            command.Transaction = _transaction?.Connection == null ? null : _transaction;
            return command;
        }
    }
}
