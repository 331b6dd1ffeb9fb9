/*
 * Turns a protected sign-in link into the Identity cookie: it unprotects and splits t, finds the
 * user, verifies the token, then signs in and redirects. Failing any of these checks sends the
 * browser back to /Account/SignIn without a cookie.
 */
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using SPWA.DataAccess.Data;

namespace SPWA.LoginFeatures.Account.Pages
{
    /// <summary>
    /// Second step of SignIn: t carries "userId|token[|returnUrl]" under the "SignIn" protector.
    /// A token that checks out signs the user in with the Identity cookie.
    /// </summary>
    public class SignInActualModel : PageModel
    {
        private readonly IDataProtectionProvider _dataProtectionProvider;
        private readonly UserManager<ApplicationUser> _userManager;
        private readonly SignInManager<ApplicationUser> _signInManager;

        public SignInActualModel(IDataProtectionProvider dataProtectionProvider, UserManager<ApplicationUser> userManager, SignInManager<ApplicationUser> signInManager)
        {
            _dataProtectionProvider = dataProtectionProvider;
            _userManager = userManager;
            _signInManager = signInManager;
        }

        public async Task<IActionResult> OnGetAsync(string t)
        {
            string[] parts;
            try
            {
                // A missing t is passed on as an empty string rather than null; splitting into at
                // most three parts keeps any '|' inside the return address as part of it.
                parts = _dataProtectionProvider.CreateProtector("SignIn").Unprotect(t ?? "").Split('|', 3);
            }
            catch (CryptographicException)
            {
                return Redirect("/Account/SignIn");
            }
            var user = parts.Length < 2 ? null : await _userManager.FindByIdAsync(parts[0]);
            // The purpose "SignIn" and the default provider must be the ones the token was
            // generated with, or it does not verify.
            if (user == null || !await _userManager.VerifyUserTokenAsync(user, TokenOptions.DefaultProvider, "SignIn", parts[1]))
            {
                return Redirect("/Account/SignIn");
            }
            await _signInManager.SignInAsync(user, isPersistent: false);
            // LocalRedirect throws for an address that is not local, so only same-site return
            // addresses are followed; with no third part the user lands on the root.
            return LocalRedirect(parts.Length == 3 ? parts[2] : "/");
        }
    }
}
