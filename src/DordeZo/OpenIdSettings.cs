/*
 * OpenID client settings: grant type, scope, client id and client secret.
 */
namespace DordeZo
{
    public class OpenIdSettings
    {
        public string GrantType { get; set; }

        public string Scope { get; set; }

        public string ClientId { get; set; }

        public string ClientSecret { get; set; }
    }
}
