/*
 * Checks the OAuth2 types without a server: the JSON body SwOAuthToken writes for each grant type,
 * how a token reply updates its expiry and refresh token, and how TokenStore tracks its lifetime.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Valnefen.HttpSupport.OAuth2;
using Xunit;
using static Valnefen.HttpSupport.OAuth2.SwOAuthToken;

namespace ValnefenHttpSupport.Tests
{
    public class OAuth2Tests
    {
        [Fact]
        public void SwOAuthToken_AnfrageJeGrantType()
        {
            // Enum values are written as lower-case protocol words: client_id administration,
            // grant_type password and scopes write.
            var passwort = new SwOAuthToken(SwClientId.Administration, SwGrantType.Password, SwScopes.Write) { Username = "admin", Password = "pw", BaseUrl = "b" };
            var body = JObject.Parse(JsonConvert.SerializeObject(passwort));
            Assert.Equal("administration", (string)body["client_id"]);
            Assert.Equal("password", (string)body["grant_type"]);
            Assert.Equal("write", (string)body["scopes"]);
            Assert.Equal("admin", (string)body["username"]);
            Assert.Equal("client_credentials", new SwOAuthToken(SwClientId.Administration, SwGrantType.Client_Credentials, SwScopes.None).GrantType);

            // An integer expires_in of 600 sets ValidUntil to about ten minutes from now, and the
            // range allows for time passing during the test. The refresh request carries
            // grant_type refresh_token, the stored token r1, null scopes and the same BaseUrl.
            Assert.True(passwort.UpdateRefreshToken(JObject.Parse("{\"expires_in\":600,\"refresh_token\":\"r1\"}")));
            Assert.InRange(passwort.ValidUntil.Value, DateTime.UtcNow.AddSeconds(590), DateTime.UtcNow.AddSeconds(600));
            var refresh = JObject.Parse(JsonConvert.SerializeObject(passwort.CreateRefreshToken()));
            Assert.Equal("refresh_token", (string)refresh["grant_type"]);
            Assert.Equal("r1", (string)refresh["refresh_token"]);
            Assert.Equal(JTokenType.Null, refresh["scopes"].Type);
            Assert.Equal("b", passwort.CreateRefreshToken().BaseUrl);

            // An expires_in given as a string is rejected: the update returns false and ValidUntil
            // keeps its earlier value.
            Assert.False(passwort.UpdateRefreshToken(JObject.Parse("{\"expires_in\":\"600\"}")));
            Assert.InRange(passwort.ValidUntil.Value, DateTime.UtcNow.AddSeconds(590), DateTime.UtcNow.AddSeconds(600));
        }

        [Fact]
        public void TokenStore_LaufzeitUndAktualisierung()
        {
            // From a reply lasting 3600 seconds, IstInitialisiert is true, the remaining life is
            // near 3600 and the elapsed time near 0. The header is the token type followed by the
            // access token.
            var token = JsonConvert.DeserializeObject<TokenStore>("{\"access_token\":\"abc\",\"expires_in\":3600,\"token_type\":\"Bearer\"}");
            Assert.True(token.IstInitialisiert);
            Assert.InRange(token.TokenRestlebenszeit, 3590, 3600);
            Assert.InRange(token.AktuelleTokenLaufzeit, 0, 10);
            Assert.False(token.AktualisierungNotwendig);
            Assert.Equal("Bearer abc", token.AuthHeaderValue.ToString());

            // Setting TokenLebenszeit to 30 makes AktualisierungNotwendig true, even though the
            // token was just issued.
            token.TokenLebenszeit = 30;
            Assert.True(token.AktualisierungNotwendig);
        }
    }
}
