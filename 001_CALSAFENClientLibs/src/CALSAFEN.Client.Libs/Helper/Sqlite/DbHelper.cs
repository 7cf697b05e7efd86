/*
 * Keeps one open SQLite connection per instance and runs SQL text on it, serializing every command
 * with a lock so threads can share the instance. The constructor resolves the connection string,
 * opens the connection and runs the embedded Schema.sql script through ExecuteNonQuery. Queries
 * return a scalar or a reader over a fully copied DataTable, and every ExecuteNonQuery also
 * records last_insert_rowid for GetInsertedKey.
 */
using Microsoft.Data.Sqlite;
using System;
using System.Configuration;
using System.Data;
using System.IO;

namespace CALSAFEN.Client.Libs.Helper.Sqlite
{
    /// <summary>
    /// 로컬 SQLite 데이터베이스 (하나의 연결을 잠금으로 공유한다).
    /// 처음 사용할 때 Schema.sql 로 테이블을 만든다.
    /// </summary>
    public class DbHelper
    {
        private readonly object _lock = new object();

        private readonly SqliteConnection _connection;

        /// <summary>
        /// Static and per thread: the key is shared by all DbHelper instances on one thread, so
        /// GetInsertedKey returns the key from that thread's latest ExecuteNonQuery on any
        /// instance.
        /// </summary>
        [ThreadStatic]
        private static long _insertedKey;

        /// <param name="name">connectionStrings 의 이름. 없으면 실행 폴더의 {name}.db</param>
        public DbHelper(string name)
        {
            var setting = ConfigurationManager.ConnectionStrings[name];
            // A named connectionStrings entry wins; otherwise a file named after the argument in
            // the application base folder is used, e.g. name app gives app.db there.
            var connectionString = setting != null
                ? setting.ConnectionString
                : "Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".db");

            _connection = new SqliteConnection(connectionString);
            _connection.Open();

            using (var stream = typeof(DbHelper).Assembly.GetManifestResourceStream(typeof(DbHelper).Namespace + ".Schema.sql"))
            using (var schema = new StreamReader(stream))
            {
                // The script runs on every construction, so it must succeed against a database
                // whose tables already exist; a missing resource makes the constructor throw.
                ExecuteNonQuery(schema.ReadToEnd());
            }
        }

        public object ExecuteScalar(string sql)
        {
            lock (_lock)
            {
                using (var command = CreateCommand(sql))
                {
                    var result = command.ExecuteScalar();
                    // DBNull from a NULL value becomes null, the same result as a query with no
                    // rows.
                    return result is DBNull ? null : result;
                }
            }
        }

        /// <summary>
        /// 결과를 모두 읽어 돌려준다 (열 이름은 대소문자를 가리지 않고, 같은 이름은 첫 열이 쓰인다).
        /// </summary>
        public IDataReader ExecuteReader(string sql)
        {
            var table = new DataTable();
            lock (_lock)
            {
                using (var command = CreateCommand(sql))
                using (var reader = command.ExecuteReader())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        var column = reader.GetName(i);
                        // DataTable column names compare without case, so a repeated name gets a
                        // numbered suffix: columns NAME and name become NAME and name:1.
                        for (int n = 1; table.Columns.Contains(column); n++)
                            column = reader.GetName(i) + ":" + n;
                        table.Columns.Add(column, typeof(object));
                    }

                    var values = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        reader.GetValues(values);
                        // Rows.Add copies the array's values into the row, so one buffer serves
                        // every row.
                        table.Rows.Add(values);
                    }
                }
            }
            // The reader runs over the in-memory copy, so it holds neither the lock nor the
            // connection and can be read while other commands run.
            return table.CreateDataReader();
        }

        public int ExecuteNonQuery(string sql)
        {
            lock (_lock)
            {
                using (var command = CreateCommand(sql))
                {
                    var count = command.ExecuteNonQuery();
                    command.CommandText = "SELECT last_insert_rowid()";
                    // Runs after every statement, not only INSERT; when nothing is inserted
                    // last_insert_rowid keeps the connection's previous key, and inside the lock
                    // it reflects this command, not another thread's.
                    _insertedKey = (long)command.ExecuteScalar();
                    return count;
                }
            }
        }

        /// <summary>
        /// 이 스레드가 마지막으로 실행한 INSERT 의 키
        /// </summary>
        public long GetInsertedKey()
        {
            return _insertedKey;
        }

        private SqliteCommand CreateCommand(string sql)
        {
            var command = _connection.CreateCommand();
            command.CommandText = sql;
            return command;
        }
    }
}
