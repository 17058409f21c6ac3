using Microsoft.Extensions.Configuration;
using MySqlConnector;
using Xunit;

// The tests share the database's tables, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BeltaLin.Tests
{
    /// <summary>
    /// The service's appsettings.json, as copied beside the tests, and its database.
    /// </summary>
    public static class Settings
    {
        public static readonly IConfigurationRoot AppJson = new ConfigurationBuilder()
            .SetBasePath(AppContext.BaseDirectory)
            .AddJsonFile("appsettings.json")
            .Build();

        public static string Name => AppJson["ConnectionStrings:Name"];

        public static string ConnectionString => AppJson["ConnectionStrings:Database"];

        /// <summary>
        /// Runs the SQL with the values as parameters @p0, @p1, ... and returns the rows it gives.
        /// </summary>
        public static List<object[]> Query(string sql, params object[] values)
        {
            using (var connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();

                using (var command = new MySqlCommand(sql, connection))
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        command.Parameters.AddWithValue("@p" + i, values[i]);
                    }

                    using (var reader = command.ExecuteReader())
                    {
                        var rows = new List<object[]>();

                        while (reader.Read())
                        {
                            var row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            rows.Add(row);
                        }

                        return rows;
                    }
                }
            }
        }

        public static void Insert(string table, params object[] values)
        {
            Query($"INSERT INTO {table} VALUES ({string.Join(", ", values.Select((value, i) => "@p" + i))})", values);
        }
    }
}
