using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace ZENTAVIO.Database
{
    /// <summary>
    /// Handles safe, idempotent SQLite schema updates without an external migration runtime.
    /// </summary>
    public static class DatabaseSchemaUpdater
    {
        /// <summary>
        /// Each entry adds one column; entries are applied in list order and grouped by the version
        /// that introduces them.
        /// </summary>
        private static readonly List<(int Version, string TableName, string ColumnName, string ColumnType)> Migrations =
            new()
            {
                // Version 1: Invoices + InvoiceItems new columns
                (1, "Invoices", "In", "TEXT"),
                (1, "Invoices", "An", "TEXT"),
                (1, "Invoices", "Insr", "INTEGER"),
                (1, "Invoices", "Nti1", "TEXT"),
                (1, "Invoices", "Nti2", "TEXT"),
                (1, "InvoiceItems", "Vba", "INTEGER")
            };

        /// <summary>
        /// Applies any pending column additions defined in <see cref="Migrations"/> against the
        /// given SQLite database file. The current <c>user_version</c> pragma is used to track
        /// which migrations have already been applied; existing rows are never altered.
        /// </summary>
        public static void ApplyPendingUpdates(string dbFileName)
        {
            // With no file there is nothing to upgrade, and nothing is created here.
            if (!File.Exists(dbFileName)) return;
            if (Migrations.Count == 0) return;

            int maxVersion = GetMaxVersion();
            string connStr = $"Data Source={dbFileName}";

            using var connection = new SqliteConnection(connStr);
            connection.Open();

            int currentVersion = GetUserVersion(connection);
            // Example: a file at user_version 0 with highest version 1 continues; once set to 1,
            // later calls stop here.
            if (currentVersion >= maxVersion) return;

            BackupDatabaseFile(dbFileName);

            // Cache existing columns per table to avoid repeated PRAGMA lookups
            var tableColumns = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);

            using var transaction = connection.BeginTransaction();
            try
            {
                foreach (var (version, tableName, columnName, columnType) in Migrations)
                {
                    // Entries at or below the stored version were applied earlier and are skipped.
                    if (version <= currentVersion) continue;

                    var columns = GetTableColumns(connection, transaction, tableName, tableColumns);
                    if (!columns.Contains(columnName))
                    {
                        using var cmd = connection.CreateCommand();
                        cmd.Transaction = transaction;
                        // Added as NULL, so existing rows get no value and none of their data
                        // changes; a missing table makes this statement fail, rolling back every
                        // column added in this run.
                        cmd.CommandText = $"ALTER TABLE \"{tableName}\" ADD COLUMN \"{columnName}\" {columnType} NULL;";
                        cmd.ExecuteNonQuery();
                        // Keeps the cached set current in case the same column appears again later
                        // in the list.
                        columns.Add(columnName);
                    }
                }

                transaction.Commit();
            }
            catch
            {
                transaction.Rollback();
                // The stored version stays unchanged, so the next call retries the whole update.
                throw;
            }

            // Runs after the commit, outside the transaction.
            SetUserVersion(connection, maxVersion);
        }

        private static int GetMaxVersion()
        {
            int max = 0;
            foreach (var m in Migrations) if (m.Version > max) max = m.Version;
            return max;
        }

        private static int GetUserVersion(SqliteConnection connection)
        {
            using var cmd = connection.CreateCommand();
            cmd.CommandText = "PRAGMA user_version;";
            var result = cmd.ExecuteScalar();
            // A null result counts as version 0.
            return result == null ? 0 : Convert.ToInt32(result);
        }

        private static void SetUserVersion(SqliteConnection connection, int version)
        {
            using var cmd = connection.CreateCommand();
            cmd.CommandText = $"PRAGMA user_version = {version};";
            cmd.ExecuteNonQuery();
        }

        private static HashSet<string> GetTableColumns(SqliteConnection connection, SqliteTransaction transaction, string tableName, Dictionary<string, HashSet<string>> cache)
        {
            if (cache.TryGetValue(tableName, out var cached)) return cached;

            var columns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using var cmd = connection.CreateCommand();
            cmd.Transaction = transaction;
            cmd.CommandText = $"PRAGMA table_info(\"{tableName}\");";
            using var reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                // Column 1 of table_info is the column name; the set ignores case, as SQLite does
                // for identifiers.
                columns.Add(reader.GetString(1));
            }
            cache[tableName] = columns;
            return columns;
        }

        private static void BackupDatabaseFile(string dbFileName)
        {
            try
            {
                string backupPath = $"{dbFileName}.before-schema-update-{DateTime.Now:yyyyMMddHHmmss}.bak";
                // With overwrite false, a backup already present under the same second-resolution
                // name makes Copy throw, which the catch ignores.
                File.Copy(dbFileName, backupPath, overwrite: false);
            }
            catch
            {
                // A failed backup (for example, a locked file) does not block the schema update.
            }
        }
    }
}
