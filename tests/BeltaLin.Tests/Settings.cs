using Microsoft.Extensions.Configuration;

namespace BeltaLin.Tests
{
    /// <summary>
    /// The service's appsettings.json, as copied beside the tests.
    /// </summary>
    public static class Settings
    {
        public static readonly IConfigurationRoot AppJson = new ConfigurationBuilder()
            .SetBasePath(AppContext.BaseDirectory)
            .AddJsonFile("appsettings.json")
            .Build();

        public static string Name => AppJson["ConnectionStrings:Name"];

        public static string ConnectionString => AppJson["ConnectionStrings:Database"];
    }
}
