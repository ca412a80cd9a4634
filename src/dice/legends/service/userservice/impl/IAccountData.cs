/*
 * Account auth data: the raw auth response, the auth token and its expiry time, and the social
 * network id.
 */
using System;

namespace com.telrania.dice.legends.service.userservice.impl {
    public interface IAccountData {
        string AuthResponse { get; }
        string AuthToken { get; }
        string SocialNetworkId { get; }
        DateTime AuthTokenExpiration { get; }
    }
}
