/*
 * Checks through DataWorker that the name and connection string in appsettings.json give a
 * database the repositories can query. It also checks that an empty name, an empty connection
 * string or an unknown type name each stops with a plain Exception carrying a fixed message.
 */
using BeltaLin.Repository;
using Xunit;

namespace BeltaLin.Tests
{
    public class DatabaseFactoryTests
    {
        [Fact]
        public void AppsettingsNamesTheDatabaseThatTheRepositoriesQuery()
        {
            // The new object is dropped: the test relies on the constructor having set the static
            // DataWorker.database used below.
            new DataWorker(Settings.Name, Settings.ConnectionString);

            using (var connection = DataWorker.database.CreateOpenConnection())
            using (var command = DataWorker.database.CreateCommand("SELECT 1 FROM DUAL", connection))
            {
                Assert.Equal(1, Convert.ToInt32(command.ExecuteScalar()));
            }
        }

        [Fact]
        public void MissingOrUnknownSettingsStopWithTheFactorysMessage()
        {
            Assert.Equal("Name not defined in ConnectionStrings of appsettings.json.",
                Assert.Throws<Exception>(() => new DataWorker("", Settings.ConnectionString)).Message);
            Assert.Equal("Database not defined in ConnectionStrings of appsettings.json.",
                Assert.Throws<Exception>(() => new DataWorker(Settings.Name, "")).Message);
            Assert.StartsWith("Error instantiating database BeltaLin.Repository.NoSuchDatabase.",
                Assert.Throws<Exception>(() => new DataWorker("BeltaLin.Repository.NoSuchDatabase", Settings.ConnectionString)).Message);
        }
    }
}
