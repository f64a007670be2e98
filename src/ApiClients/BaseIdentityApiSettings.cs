/*
 * Holds a username and password as plain settable strings, without defaults.
 */
namespace IdentityApiModel.ApiClients
{
    public class BaseIdentityApiSettings
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
