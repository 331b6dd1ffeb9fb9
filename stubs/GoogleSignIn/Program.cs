// Stand-in for Google's OAuth 2.0 sign-in service (a sign-in service is not rebuilt here): an
// authorization page where the tester types the account's email or cancels, a token endpoint and a
// user-information endpoint answering for that email. Codes and tokens live in memory.
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;

namespace GoogleSignIn
{
    public class Program
    {
        public static void Main(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            var codes = new ConcurrentDictionary<string, string>();
            var tokens = new ConcurrentDictionary<string, string>();
            static string NewSecret() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
            static string Html(string text) => WebUtility.HtmlEncode(text);

            // Unlike Google, this stub checks no client_id, scope or registered redirect_uri, and
            // it accepts any typed email without a password.
            app.MapGet("/o/oauth2/auth", (string redirect_uri, string state) => Results.Content(
                "<!DOCTYPE html><html><head><title>Sign in (stand-in)</title></head><body>" +
                "<h3>Sign in (Google stand-in)</h3><form method=\"post\">" +
                $"<input type=\"hidden\" name=\"redirect_uri\" value=\"{Html(redirect_uri)}\">" +
                $"<input type=\"hidden\" name=\"state\" value=\"{Html(state)}\">" +
                "<label>Email <input type=\"email\" name=\"email\" required></label> " +
                "<button type=\"submit\" name=\"action\" value=\"signin\">Sign in</button> " +
                "<button type=\"submit\" name=\"action\" value=\"cancel\" formnovalidate>Cancel</button>" +
                "</form></body></html>", "text/html"));

            app.MapPost("/o/oauth2/auth", (HttpRequest request) =>
            {
                var form = request.Form;
                var answer = new System.Collections.Generic.Dictionary<string, string> { ["state"] = form["state"] };
                if (form["action"] == "cancel" || string.IsNullOrWhiteSpace(form["email"]))
                {
                    answer["error"] = "access_denied";
                }
                else
                {
                    answer["code"] = NewSecret();
                    codes[answer["code"]] = form["email"].ToString().Trim();
                }
                return Results.Redirect(QueryHelpers.AddQueryString(form["redirect_uri"], answer));
            });

            // Unlike Google's token endpoint, this one ignores client credentials and redirect_uri
            // and checks only the one-time code; the token never expires, despite expires_in.
            app.MapPost("/token", (HttpRequest request) =>
            {
                if (!codes.TryRemove(request.Form["code"].ToString(), out var email))
                {
                    return Results.BadRequest(new { error = "invalid_grant" });
                }
                var token = NewSecret();
                tokens[token] = email;
                return Results.Json(new { access_token = token, token_type = "Bearer", expires_in = 3600 });
            });

            app.MapGet("/userinfo", (HttpRequest request) =>
            {
                var header = request.Headers.Authorization.ToString();
                if (!header.StartsWith("Bearer ") || !tokens.TryGetValue(header.Substring(7), out var email))
                {
                    return Results.Unauthorized();
                }
                // The account id stays the same for the same email, as a provider key must.
                var id = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(email.ToLowerInvariant()))).Substring(0, 21);
                var name = email.Split('@')[0];
                // verified_email is always true here, whatever the address.
                return Results.Json(new { id, email, verified_email = true, name, given_name = name });
            });

            app.Run();
        }
    }
}
