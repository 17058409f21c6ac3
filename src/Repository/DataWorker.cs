/*
 * Base for the repositories: the constructor builds a Database through DatabaseFactory and stores
 * it in a static field, so every instance and subclass reads whichever one was created most
 * recently.
 */
using System;

namespace BeltaLin.Repository
{
    public class DataWorker
    {
        private static Database _database;

        public DataWorker(string name, string connectionString)
        {
            try
            {
                DatabaseFactory factory = new DatabaseFactory(name, connectionString);

                _database = factory.CreateDatabase();
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static Database database
        {
            get
            {
                return _database;
            }
        }
    }
}
