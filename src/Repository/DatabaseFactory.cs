/*
 * Creates a Database instance by reflection from a type name and assigns it a connection string.
 * The constructor only stores both values. CreateDatabase validates them and does the work, so bad
 * settings fail there and not at construction.
 */
using System;
using System.Reflection;

namespace BeltaLin.Repository
{
    public sealed class DatabaseFactory
    {
        private ConnectionStrings _connectionSettings;

        public DatabaseFactory(string name, string connectionString)
        {
            _connectionSettings = new ConnectionStrings()
            {
                Name = name,
                Database = connectionString
            };
        }

        /// <summary>
        /// Configura a string de conexão com o banco de dados correspondente.
        /// </summary>
        public Database CreateDatabase()
        {
            // Null and empty strings are rejected, but whitespace-only strings pass both checks.
            if (_connectionSettings.Database == null || _connectionSettings.Database.Length == 0)
            {
                throw new Exception("Database not defined in ConnectionStrings of appsettings.json.");
            }

            if (_connectionSettings.Name == null || _connectionSettings.Name.Length == 0)
            {
                throw new Exception("Name not defined in ConnectionStrings of appsettings.json.");
            }

            try
            {
                // Type.GetType returns null for an unknown name, and a name without assembly
                // qualification is only looked up in the calling assembly and the core library. A
                // null type, a type with no public parameterless constructor, or a type not
                // deriving from Database each throws inside this block and lands in the catch.
                var connectionType = Type.GetType(_connectionSettings.Name);

                ConstructorInfo ctor = connectionType.GetConstructor(Type.EmptyTypes);

                Database database = (Database)ctor.Invoke(null);

                database.ConnectionString = _connectionSettings.Database;

                return database;
            }
            catch (Exception ex)
            {
                // Only the inner message is kept; the original exception and its stack trace are
                // not attached.
                throw new Exception("Error instantiating database " + _connectionSettings.Name + ". " + ex.Message);
            }
        }
    }
}
