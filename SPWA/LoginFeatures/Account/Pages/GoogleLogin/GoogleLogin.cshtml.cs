/*
 * Runs the Google sign-in round trip for an anonymous page. The plain GET handler challenges the
 * Google scheme and names this page's Callback handler as the return address, with returnUrl
 * passed along. The callback signs in a user who already has this Google login linked. Otherwise
 * it uses the email claim either to create a new account or to link the login to the account the
 * caller is already signed in to, and then signs that user in. Each failure goes back to ./Login
 * with a message in ErrorMessage and the original return URL.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.UI.Services;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.Logging;
using SPWA.DataAccess.Data;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.WebUtilities;

namespace SPWA.LoginFeatures.Account.Pages.GoogleLogin
{
    [AllowAnonymous]
    public class GoogleLoginModel : PageModel
    {
        private readonly UserManager<ApplicationUser> _userManager;
        private readonly SignInManager<ApplicationUser> _signInManager;
        private readonly ILogger<GoogleLoginModel> _logger;
        private readonly IEmailSender _emailSender;

        public GoogleLoginModel(
            SignInManager<ApplicationUser> signInManager,
            ILogger<GoogleLoginModel> logger,
            UserManager<ApplicationUser> userManager)
        {
            _userManager = userManager;
            _signInManager = signInManager;
            _logger = logger;
        }

        public IList<AuthenticationScheme> ExternalLogins { get; set; }

        public string ReturnUrl { get; set; }

        public string LoginProvider { get; set; }

        /// <summary>
        /// Kept in TempData so the message survives the redirect to ./Login and can be shown there.
        /// </summary>
        [TempData]
        public string ErrorMessage { get; set; }

        public async Task<IActionResult> OnGetAsync(string returnUrl = null)
        {


            var provider = "Google";

            var redirectUrl = Url.Page("./GoogleLogin", "Callback", new { returnUrl });

            // The properties hold the provider name and a callback URL that carries returnUrl as a
            // query value, so after authenticating the browser comes back to OnGetCallbackAsync
            // with it.
            var properties = _signInManager.ConfigureExternalAuthenticationProperties(provider, redirectUrl);


            return new ChallengeResult(provider, properties);
        }


        public async Task<IActionResult> OnGetCallbackAsync(string returnUrl = null, string remoteError = null)
        {



            // Defaults to the app root; LocalRedirect below throws for any URL that is not local.
            returnUrl = returnUrl ?? Url.Content("~/");
            if (remoteError != null)
            {
                ErrorMessage = $"Error from external provider: {remoteError}";
                return RedirectToPage("./Login", new { ReturnUrl = returnUrl });
            }
            // Reads the identity the Google handler left in the external cookie; null when there
            // is none, for example when the callback is opened directly.
            var info = await _signInManager.GetExternalLoginInfoAsync();
            if (info == null)
            {
                ErrorMessage = "Error loading external login information.";
                return RedirectToPage("./Login", new { ReturnUrl = returnUrl });
            }

            // Sign in the user with this external login provider if the user already has a login.
            var result = await _signInManager.ExternalLoginSignInAsync(info.LoginProvider, info.ProviderKey, isPersistent: false, bypassTwoFactor: true);
            // Succeeds only when some user already has this provider and key linked; two-factor is
            // bypassed on this path.
            if (result.Succeeded)
            {
                _logger.LogInformation("{Name} logged in with {LoginProvider} provider.", info.Principal.Identity.Name, info.LoginProvider);
                return LocalRedirect(returnUrl);
            }
            if (result.IsLockedOut)
            {
                return RedirectToPage("./Lockout");
            }


            // No linked user, so fall back to the email claim. For an email with no account yet, a
            // password-less account is created with that email as both user name and email.
            var email = info.Principal.FindFirstValue(ClaimTypes.Email);
            if (email != null)
            {
                var user = await _userManager.FindByEmailAsync(email);
                if (user == null)
                {
                    user = new ApplicationUser { UserName = email, Email = email };

                    var created = await _userManager.CreateAsync(user);
                    if (!created.Succeeded)
                    {
                        // Joins every Identity error description into one space-separated message.
                        ErrorMessage = string.Join(" ", created.Errors.Select(error => error.Description));
                        return RedirectToPage("./Login", new { ReturnUrl = returnUrl });
                    }
                }
                // An account that already holds this email is linked only for its owner, who is
                // signed in to it already.
                else if (_userManager.GetUserId(User) != user.Id)
                {
                    ErrorMessage = "An account with this email already exists. Sign in to it with its password, then use this login again to link it.";
                    return RedirectToPage("./Login", new { ReturnUrl = returnUrl });
                }



                // Stores the provider and key on the user, so the next callback for this Google
                // account signs in through ExternalLoginSignInAsync directly.
                await _userManager.AddLoginAsync(user, info);
                await _signInManager.SignInAsync(user, isPersistent: false);
                return LocalRedirect(returnUrl);
            }
            // Without an email claim nobody is signed in, and the browser goes to the site root
            // rather than returnUrl.
            return LocalRedirect("/");
        }

    }
}
