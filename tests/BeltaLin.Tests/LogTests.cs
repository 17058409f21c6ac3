/*
 * Checks that Log writes to the LogFilePath of appsettings.json, creating the file when absent and
 * adding each message as its own line after the earlier ones.
 */
using Xunit;

namespace BeltaLin.Tests
{
    public class LogTests
    {
        [Fact]
        public void AddLogCreatesTheFileOfAppsettingsAndAppendsEachMessage()
        {
            var log = new Log { AppJson = Settings.AppJson };
            var arquivo = Settings.AppJson["LogFilePath"];
            File.Delete(arquivo);

            log.AddLog("primeira");
            Assert.True(File.Exists(arquivo));
            log.AddLog("segunda");

            Assert.Equal(new[] { "primeira", "segunda" }, File.ReadAllLines(arquivo));
        }
    }
}
