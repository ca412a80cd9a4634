/*
 * [Serializable] social login data, which the persistent storage can therefore write as a
 * binary-formatter file.
 */
using System;

namespace com.telrania.dice.legends.service.userservice.impl {
    [Serializable]
    public class AccountData : IAccountData {
        public string AuthResponse { get; set; }

        public string AuthToken { get; set; }

        public string SocialNetworkId { get; set; }

        public DateTime AuthTokenExpiration { get; set; }
    }
}
