using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace SPWA.LoginFeatures.Account.Pages.GoogleLogin
{
    /// <summary>
    /// Where GoogleLogin sends an external sign-in that failed; shows the error it left.
    /// </summary>
    public class LoginModel : PageModel
    {
        [TempData]
        public string ErrorMessage { get; set; }
    }
}
