// Stand-in for the sign-in service (the OIDC identity provider the client's AddOidcAuthentication uses).
// It signs in the user set in the configuration section "StandInUser" at once, with no form: discovery, jwks,
// authorize (authorization code with PKCE S256), token, userinfo and end-session. Tokens are RS256 JWTs signed
// with a key made at start.
#nullable enable
using System;
using System.Buffers.Text;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Configuration;

namespace BRITEVEX.Stubs.Api
{
    public static class IdentityStandIn
    {
        private const int Lifetime = 3600;
        /// <summary>
        /// The key and its id are made anew at each start and kept only in memory, so tokens issued
        /// before a restart no longer pass the userinfo check.
        /// </summary>
        private static readonly RSA Key = RSA.Create(2048);
        private static readonly string KeyId = Guid.NewGuid().ToString("N");
        private static readonly ConcurrentDictionary<string, IssuedCode> Codes = new();

        private record IssuedCode(string ClientId, string RedirectUri, string CodeChallenge, string? Nonce, Dictionary<string, object?> Claims, DateTimeOffset Expires);

        public static void MapIdentityStandIn(this WebApplication app)
        {
            app.MapGet("/.well-known/openid-configuration", (HttpRequest request) =>
            {
                var issuer = Issuer(request);
                return Results.Json(new Dictionary<string, object>
                {
                    ["issuer"] = issuer,
                    ["authorization_endpoint"] = issuer + "/connect/authorize",
                    ["token_endpoint"] = issuer + "/connect/token",
                    ["userinfo_endpoint"] = issuer + "/connect/userinfo",
                    ["end_session_endpoint"] = issuer + "/connect/endsession",
                    ["jwks_uri"] = issuer + "/.well-known/jwks",
                    ["response_types_supported"] = new[] { "code" },
                    ["grant_types_supported"] = new[] { "authorization_code" },
                    ["subject_types_supported"] = new[] { "public" },
                    ["id_token_signing_alg_values_supported"] = new[] { "RS256" },
                    ["code_challenge_methods_supported"] = new[] { "S256" },
                    ["scopes_supported"] = new[] { "openid", "profile" },
                    ["token_endpoint_auth_methods_supported"] = new[] { "none" },
                });
            });

            app.MapGet("/.well-known/jwks", () =>
            {
                var parameters = Key.ExportParameters(false);
                return Results.Json(new Dictionary<string, object>
                {
                    ["keys"] = new[]
                    {
                        new Dictionary<string, string>
                        {
                            ["kty"] = "RSA",
                            ["use"] = "sig",
                            ["alg"] = "RS256",
                            ["kid"] = KeyId,
                            ["n"] = Base64Url.EncodeToString(parameters.Modulus),
                            ["e"] = Base64Url.EncodeToString(parameters.Exponent),
                        }
                    }
                });
            });

            app.MapGet("/connect/authorize", (HttpRequest request) =>
            {
                var query = request.Query;
                string redirectUri = query["redirect_uri"].ToString();
                var answer = new Dictionary<string, string?> { ["state"] = query["state"] };
                // The scope parameter is never read here, so every token reports "openid profile"
                // whatever the client asked for.
                if (query["response_type"] != "code" || query["code_challenge_method"] != "S256" || string.IsNullOrEmpty(query["code_challenge"]))
                {
                    answer["error"] = "invalid_request";
                }
                else
                {
                    var code = Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(32));
                    Codes[code] = new IssuedCode(query["client_id"].ToString(), redirectUri, query["code_challenge"].ToString(), query["nonce"],
                        UserClaims(app.Configuration), DateTimeOffset.UtcNow.AddMinutes(5));
                    answer["code"] = code;
                }
                return Results.Redirect(QueryHelpers.AddQueryString(redirectUri, answer));
            });

            app.MapPost("/connect/token", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                if (form["grant_type"] != "authorization_code" || !Codes.TryRemove(form["code"].ToString(), out var issued)
                    || issued.Expires < DateTimeOffset.UtcNow || issued.ClientId != form["client_id"] || issued.RedirectUri != form["redirect_uri"]
                    || Base64Url.EncodeToString(SHA256.HashData(Encoding.ASCII.GetBytes(form["code_verifier"].ToString()))) != issued.CodeChallenge)
                {
                    return Results.Json(new Dictionary<string, string> { ["error"] = "invalid_grant" }, statusCode: 400);
                }
                var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                var claims = new Dictionary<string, object?>(issued.Claims)
                {
                    ["iss"] = Issuer(request),
                    ["aud"] = issued.ClientId,
                    ["iat"] = now,
                    ["exp"] = now + Lifetime,
                };
                var accessToken = Sign(claims);
                if (issued.Nonce != null)
                {
                    claims["nonce"] = issued.Nonce;
                }
                request.HttpContext.Response.Headers.CacheControl = "no-store";
                return Results.Json(new Dictionary<string, object>
                {
                    ["id_token"] = Sign(claims),
                    ["access_token"] = accessToken,
                    ["token_type"] = "Bearer",
                    ["expires_in"] = Lifetime,
                    ["scope"] = "openid profile",
                });
            });

            app.MapMethods("/connect/userinfo", new[] { "GET", "POST" }, (HttpRequest request) =>
            {
                var header = request.Headers.Authorization.ToString();
                var claims = header.StartsWith("Bearer ") ? Read(header.Substring(7), Issuer(request)) : null;
                if (claims == null)
                {
                    request.HttpContext.Response.Headers.WWWAuthenticate = "Bearer error=\"invalid_token\"";
                    return Results.Unauthorized();
                }
                foreach (var name in new[] { "iss", "aud", "iat", "exp" })
                {
                    claims.Remove(name);
                }
                return Results.Json(claims);
            });

            // No session is kept, so signing out ends nothing here; it only sends the state back
            // to the given address, and no id_token_hint is read.
            app.MapGet("/connect/endsession", (HttpRequest request) =>
            {
                string redirectUri = request.Query["post_logout_redirect_uri"].ToString();
                return string.IsNullOrEmpty(redirectUri)
                    ? Results.Text("Signed out.")
                    : Results.Redirect(QueryHelpers.AddQueryString(redirectUri, new Dictionary<string, string?> { ["state"] = request.Query["state"] }));
            });
        }

        private static string Issuer(HttpRequest request) => $"{request.Scheme}://{request.Host}{request.PathBase}";

        /// <summary>
        /// The claims the client reads. "auth_as_*" is the signed-in user; "act_as_*" is the user acted as, taken from
        /// StandInUser:ActAs where given there and from the signed-in user otherwise.
        /// </summary>
        private static Dictionary<string, object?> UserClaims(IConfiguration configuration)
        {
            var user = configuration.GetSection("StandInUser");
            var claims = new Dictionary<string, object?> { ["sub"] = user["Sub"], ["name"] = user["Name"] };
            foreach (var (prefix, section) in new[] { ("auth_as", user), ("act_as", user.GetSection("ActAs")) })
            {
                string Value(string key) => section[key] ?? user[key] ?? string.Empty;
                claims[prefix + "_sub"] = Value("Sub");
                claims[prefix + "_name"] = Value("Name");
                claims[prefix + "_given_name"] = Value("GivenName");
                claims[prefix + "_family_name"] = Value("FamilyName");
                claims[prefix + "_email"] = Value("Email");
                claims[prefix + "_administrator"] = string.Equals(Value("Administrator"), "true", StringComparison.OrdinalIgnoreCase) ? "true" : "false";
                claims[prefix + "_customer_codes"] = Value("CustomerCodes");
                claims[prefix + "_customer_code"] = Value("CustomerCodes").Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? string.Empty;
                claims[prefix + "_customer_name"] = Value("CustomerName");
                claims[prefix + "_allowed_application_codes"] = Value("ApplicationCodes");
                claims[prefix + "_allowed_product_codes"] = Value("ProductCodes");
            }
            return claims;
        }

        private static string Sign(Dictionary<string, object?> payload)
        {
            var header = new Dictionary<string, string> { ["alg"] = "RS256", ["typ"] = "JWT", ["kid"] = KeyId };
            var signed = Base64Url.EncodeToString(JsonSerializer.SerializeToUtf8Bytes(header)) + "." + Base64Url.EncodeToString(JsonSerializer.SerializeToUtf8Bytes(payload));
            return signed + "." + Base64Url.EncodeToString(Key.SignData(Encoding.ASCII.GetBytes(signed), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
        }

        /// <summary>
        /// The claims of a token this stand-in signed, or null when the signature, issuer or expiry does not hold.
        /// </summary>
        private static Dictionary<string, JsonElement>? Read(string token, string issuer)
        {
            try
            {
                var parts = token.Split('.');
                if (!Key.VerifyData(Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]), Base64Url.DecodeFromChars(parts[2]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                {
                    return null;
                }
                var claims = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(Base64Url.DecodeFromChars(parts[1]));
                return claims != null && claims["iss"].GetString() == issuer && claims["exp"].GetInt64() > DateTimeOffset.UtcNow.ToUnixTimeSeconds() ? claims : null;
            }
            catch (Exception exception) when (exception is FormatException or IndexOutOfRangeException or JsonException or KeyNotFoundException)
            {
                return null;
            }
        }
    }
}
