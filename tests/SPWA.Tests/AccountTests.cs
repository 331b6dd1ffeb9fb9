/*
 * End-to-end tests of sign-up and sign-in, each on its own disposed SpwaApp. Register and SignIn
 * are rendered with bUnit from app.Pages(), and the address they navigate to is read from that
 * context's NavigationManager. A server link found there is replayed with an HttpClient to check
 * the redirect and the Identity cookie. Google sign-in is driven as a browser would drive it:
 * through the app's challenge, the sign-in service's form and the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Project.Data.Project;
using SPWA.DataAccess.Data;
using SPWA.LoginFeatures.Account.Pages;
using Xunit;

namespace SPWA.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// The password meets Identity's default rules (length, upper and lower case, digit,
        /// symbol); the user name and the email are the same string.
        /// </summary>
        private const string Email = "ann@example.test", Password = "Str0ng!Pass";

        // https, as a browser on loopback counts as a secure context and sends the handler's
        // secure correlation cookie back.
        private static HttpClient Browser(SpwaApp app) =>
            app.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false, BaseAddress = new Uri("https://localhost") });

        private static async Task<ApplicationUser> CreateUser(SpwaApp app)
        {
            var user = new ApplicationUser { UserName = Email, Email = Email };
            await app.Scope().GetRequiredService<UserManager<ApplicationUser>>().CreateAsync(user, Password);
            return user;
        }

        /// <summary>Fills the page's email and password fields and presses its form's button.</summary>
        private static async Task<IRenderedComponent<TPage>> Submit<TPage>(BunitContext pages, string password) where TPage : IComponent
        {
            var page = pages.Render<TPage>();
            // Find takes the first match, so these selectors rely on the first text input being
            // the email field and the first password input being the password field.
            await page.Find("input[type=text]").ChangeAsync(new ChangeEventArgs { Value = Email });
            await page.Find("input[type=password]").ChangeAsync(new ChangeEventArgs { Value = password });
            await page.Find("form button").ClickAsync(new());
            return page;
        }

        [Fact]
        public async Task Register_creates_the_account_and_goes_to_sign_in()
        {
            using var app = new SpwaApp();
            using var pages = app.Pages();

            await Submit<Register>(pages, Password);

            var users = app.Scope().GetRequiredService<UserManager<ApplicationUser>>();
            Assert.True(await users.CheckPasswordAsync(await users.FindByEmailAsync(Email), Password));
            Assert.EndsWith("/Account/SignIn", pages.Services.GetRequiredService<NavigationManager>().Uri);
        }

        [Fact]
        public async Task Register_shows_identitys_refusal_of_a_weak_password()
        {
            using var app = new SpwaApp();
            using var pages = app.Pages();

            // "weak" breaks the length rule, whose message Register shows, and no account is
            // stored.
            var page = await Submit<Register>(pages, "weak");

            Assert.Contains("Passwords must be at least 6 characters.", page.Markup);
            Assert.Null(await app.Scope().GetRequiredService<UserManager<ApplicationUser>>().FindByEmailAsync(Email));
        }

        [Fact]
        public async Task Right_password_signs_in_through_signinactual_and_pages_see_the_user()
        {
            using var app = new SpwaApp();
            await CreateUser(app);
            // A project locked by the user offers that user, and no one else, Release Project.
            await app.Scope().GetRequiredService<ProjectService>().CreateProjectAsync(
                new Project.Data.Project.Project { Title = "Locked", Details = "d", OwnerId = "o", isLock = true, UserLockID = Email });
            using var pages = app.Pages();

            await Submit<SignIn>(pages, Password);
            var target = pages.Services.GetRequiredService<NavigationManager>().Uri;
            Assert.StartsWith("http://localhost/account/signinactual?t=", target);
            var client = Browser(app);
            // Only the path and query are replayed, so the request goes to the test server under
            // the client's https base.
            var answer = await client.GetAsync(new Uri(target).PathAndQuery);

            Assert.Equal(HttpStatusCode.Redirect, answer.StatusCode);
            // No return address was packed into t, so SignInActual sends the user to "/".
            Assert.Equal("/", answer.Headers.Location.OriginalString);
            Assert.Contains(answer.Headers.GetValues("Set-Cookie"), cookie => cookie.StartsWith(".AspNetCore.Identity.Application="));
            // The client keeps cookies between calls, so this request runs as the signed-in user
            // and sees Release Project; a fresh client is anonymous and does not.
            Assert.Contains("Release Project", await client.GetStringAsync("/projects"));
            Assert.DoesNotContain("Release Project", await Browser(app).GetStringAsync("/projects"));
        }

        [Fact]
        public async Task No_email_or_a_wrong_password_shows_the_error_and_goes_nowhere()
        {
            using var app = new SpwaApp();
            await CreateUser(app);
            using var pages = app.Pages();
            var empty = pages.Render<SignIn>();
            await empty.Find("form button").ClickAsync(new());
            Assert.Contains("The Email field is required.", empty.Markup);

            var page = await Submit<SignIn>(pages, "Wr0ng!Pass");

            // The address is still the base one, so the wrong password caused no navigation.
            Assert.Equal("http://localhost/", pages.Services.GetRequiredService<NavigationManager>().Uri);
            Assert.Contains("Invalid email or password.", page.Markup);
        }

        [Fact]
        public async Task A_tampered_token_signs_nobody_in()
        {
            using var app = new SpwaApp();
            await CreateUser(app);
            using var pages = app.Pages();
            await Submit<SignIn>(pages, Password);
            var target = pages.Services.GetRequiredService<NavigationManager>().Uri;

            // An extra character breaks the protected payload, so unprotecting fails and
            // SignInActual redirects back to sign-in.
            var answer = await Browser(app).GetAsync(new Uri(target).PathAndQuery + "x");

            Assert.Equal("/Account/SignIn", answer.Headers.Location.OriginalString);
            // GetValues throws when the header is absent, so its presence is checked first.
            Assert.False(answer.Headers.Contains("Set-Cookie") && answer.Headers.GetValues("Set-Cookie").Any(c => c.StartsWith(".AspNetCore.Identity.Application=")));
        }

        /// <summary>
        /// The browser's round trip: GoogleLogin's challenge, the stand-in's authorization page
        /// answered with the email (or cancelled), and the handler's callback back in the app.
        /// </summary>
        private static async Task<HttpResponseMessage> GoogleSignIn(SpwaApp app, HttpClient browser, string email, string action = "signin")
        {
            // The challenge answers with a redirect to the sign-in service's authorization
            // endpoint, and its query carries the callback address and the state to send back.
            var challenge = await browser.GetAsync("/GoogleLogin");
            var query = QueryHelpers.ParseQuery(challenge.Headers.Location.Query);
            // The form goes straight to the service's own client with the fields its page would
            // submit; action decides between a code and access_denied.
            var consent = await app.SignInService.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false })
                .PostAsync(challenge.Headers.Location.AbsolutePath, new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    ["redirect_uri"] = query["redirect_uri"], ["state"] = query["state"], ["email"] = email, ["action"] = action,
                }));
            // The service redirects to the app's callback, and the client follows that redirect by
            // hand because auto-redirect is off.
            var answer = await browser.GetAsync(consent.Headers.Location);
            // Only 302 answers are followed, and a redirect to "/" ends the loop, so the caller
            // gets either the final sign-in redirect with its cookies or the first answer that is
            // not a redirect, such as an error page.
            while (answer.StatusCode == HttpStatusCode.Redirect && answer.Headers.Location.OriginalString != "/")
            {
                answer = await browser.GetAsync(answer.Headers.Location);
            }
            return answer;
        }

        [Fact]
        public async Task Google_sign_in_creates_the_user_with_its_login_then_signs_the_same_user_in()
        {
            using var app = new SpwaApp();

            // The two clients are separate, so the second sign-in carries no cookie from the first
            // and must find the user through the stored login.
            var first = await GoogleSignIn(app, Browser(app), "gail@example.test");
            var second = await GoogleSignIn(app, Browser(app), "gail@example.test");

            var users = app.Scope().GetRequiredService<UserManager<ApplicationUser>>();
            // Single also proves that the second round created no second account.
            var user = Assert.Single(users.Users.ToList());
            Assert.Equal("gail@example.test", user.UserName);
            Assert.Equal("Google", Assert.Single(await users.GetLoginsAsync(user)).LoginProvider);
            foreach (var answer in new[] { first, second })
            {
                Assert.Equal("/", answer.Headers.Location.OriginalString);
                Assert.Contains(answer.Headers.GetValues("Set-Cookie"), cookie => cookie.StartsWith(".AspNetCore.Identity.Application="));
            }
        }

        [Fact]
        public async Task A_cancelled_or_refused_Google_sign_in_lands_on_the_Login_page_with_the_error()
        {
            using var app = new SpwaApp();

            // Cancelling with no email makes the service return access_denied, which
            // OnRemoteFailure turns into a redirect to GoogleLogin's callback with remoteError.
            var answer = await GoogleSignIn(app, Browser(app), "", "cancel");
            // A user name that Identity refuses creates no account and signs nobody in.
            var refused = await GoogleSignIn(app, Browser(app), "o'neil@example.test");

            // The loop stopped at a page, not a redirect, so this body is the Login page with the
            // error and a link back to sign-in.
            var page = await answer.Content.ReadAsStringAsync();
            Assert.Contains("Error from external provider", page);
            Assert.Contains("href=\"/Account/SignIn\"", page);
            // Identity's default allowed user-name characters exclude the apostrophe, so creating
            // this user fails and the refusal is shown.
            Assert.Contains("can only contain letters or digits.", await refused.Content.ReadAsStringAsync());
            Assert.Empty(app.Scope().GetRequiredService<UserManager<ApplicationUser>>().Users);
        }

        [Fact]
        public async Task Google_sign_in_links_an_existing_account_only_for_its_signed_in_owner()
        {
            using var app = new SpwaApp();
            var user = await CreateUser(app);
            var users = app.Scope().GetRequiredService<UserManager<ApplicationUser>>();

            // This client is not signed in, so an existing account with the same email is refused
            // rather than linked.
            var stranger = await GoogleSignIn(app, Browser(app), Email);
            Assert.Contains("An account with this email already exists.", await stranger.Content.ReadAsStringAsync());
            Assert.Empty(await users.GetLoginsAsync(user));

            using var pages = app.Pages();
            await Submit<SignIn>(pages, Password);
            var owner = Browser(app);
            // Replaying the SignInActual link gives the owner client the Identity cookie before
            // the Google round.
            await owner.GetAsync(new Uri(pages.Services.GetRequiredService<NavigationManager>().Uri).PathAndQuery);
            // The email is the same, but now it comes from the signed-in owner, so the Google
            // login is added to that account and the flow ends at "/".
            var linked = await GoogleSignIn(app, owner, Email);
            Assert.Equal("/", linked.Headers.Location.OriginalString);
            Assert.Equal("Google", Assert.Single(await users.GetLoginsAsync(user)).LoginProvider);
        }
    }
}
