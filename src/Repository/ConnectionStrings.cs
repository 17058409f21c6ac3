/*
 * Provider type name and connection string, bound by Worker from the ConnectionStrings
 * configuration section.
 */
namespace BeltaLin.Repository
{
    public class ConnectionStrings
    {
        public string Name
        {
            get; set;
        }

        public string Database
        {
            get; set;
        }
    }
}
