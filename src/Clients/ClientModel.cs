/*
 * Describes a client configuration: identifiers, a secret, allowed grant types, lists of origins,
 * URIs and scopes, consent and logout settings, and token lifetimes.
 */
using System.Collections.Generic;

namespace IdentityApiModel.Clients
{
    public class ClientModel
    {
        public string ClientId { get; set; }

        public string ClientName { get; set; }

        /// <summary>
        /// Held as one GrantTypeEnum value, while origins, redirect URIs and scopes are string
        /// lists.
        /// </summary>
        public GrantTypeEnum AllowedGrantTypes { get; set; }

        public bool AllowDelegationGrantTypes { get; set; }

        public string Secret { get; set; }

        public List<string> AllowedCorsOriginList { get; set; }

        public List<string> RedirectUriList { get; set; }

        public List<string> PostLogoutRedirectUriList { get; set; }

        public List<string> AllowedScopeList { get; set; }

        public bool IsRequireConsent { get; set; }

        public string BackChannelLogoutUri { get; set; }
        public bool IsAllowAccessTokensViaBrowser { get; set; }
        public bool IsAlwaysIncludeUserClaimsInIdToken { get; set; }
        public string FrontChannelLogoutUri { get; set; }
        public bool AllowOfflineAccess { get; set; }
        /// <summary>
        /// The three lifetimes are plain ints with no unit stated here; RefreshTokenExpiration is a
        /// separate enum value.
        /// </summary>
        public int AccessTokenLifetime { get; set; }
        public int AbsoluteRefreshTokenLifetime { get; set; }
        public int SlidingRefreshTokenLifetime { get; set; }
        public TokenExpirationEnum RefreshTokenExpiration { get; set; }
    }
}
