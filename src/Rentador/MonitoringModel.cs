/*
 * Carries a token string and a Source.
 */
namespace IdentityApiModel.Rentador
{
    public class MonitoringModel
    {
        public string Token { get; set; }

        public string Source { get; set; }
    }
}
