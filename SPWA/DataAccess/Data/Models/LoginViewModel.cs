/*
 * Form model for signing in, validated through data annotations before it is used.
 */
using Microsoft.AspNetCore.Authentication;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SPWA.DataAccess.Data.Models
{
    public class LoginViewModel
    {
        /// <summary>
        /// Both attributes must pass, so an empty or badly formed address fails model validation.
        /// </summary>
        [Required]
        [EmailAddress]
        public string Email { get; set; }

        /// <summary>
        /// The DataType hint makes form helpers render this field as a password input.
        /// </summary>
        [Required]
        [DataType(DataType.Password)]
        public string Password { get; set; }

        [Display(Name = "Remember me")]
        public bool RememberMe { get; set; }

        public string ReturnUrl { get; set; }
        /// <summary>
        /// Holds the external authentication schemes that can be offered as other sign-in choices.
        /// </summary>
        public IList<AuthenticationScheme> ExternalLogins { get; set; }
    }
}
