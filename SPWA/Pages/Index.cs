using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Http;
using SPWA.DataAccess.Data;

namespace SPWA.Pages
{
    /// <summary>
    /// Served at the site root, so this setup runs whenever the home page initializes.
    /// </summary>
    [Route("/")]
    public class Index : ComponentBase
    {
        [Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

        //Identity injections
        [Inject] private RoleManager<IdentityRole> _RoleManager { get; set; }
        [Inject] private UserManager<ApplicationUser> _UserManager { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h1>Welcome to the Senior Project Web Application</h1>");
        }

        /// <summary>
        /// Initialize the component, creates the missing roles and gives the Admin user administrator privileges.
        /// </summary>
        /// <returns>A task representing the asynchronous operation.</returns>
        protected override async Task OnInitializedAsync()
        {
            //Get Authentication State
            AuthenticationState state = await AuthenticationStateProvider.GetAuthenticationStateAsync();

            // ADMINISTRATION_ROLE must match an entry in the roles list below, or the user would
            // be added to a role that was never created.
            string ADMINISTRATION_ROLE = "Administrators",
                   ADMIN_USER_NAME = "Admin2@BlazorHelpWebsite.com";

            //Initialize roles in database
            List<string> roles = new List<string>() { "Administrators", "Judges","PMs","Students" };
            // Roles are created before the membership step because AddToRoleAsync needs the role
            // to exist. Creating only missing roles means repeated visits add nothing new.
            foreach (string role in roles)
            {
                IdentityRole RoleResult = await _RoleManager.FindByNameAsync(role);

                if (RoleResult == null)
                    await _RoleManager.CreateAsync(new IdentityRole(role));

            }

            //See if the Admin user account has the administration role.
            ApplicationUser user = await _UserManager.FindByNameAsync(ADMIN_USER_NAME);

            // When no account has this name, nothing is assigned and no account is created.
            if (user != null) //If we found the Admin user
            {
                // Checking membership first keeps repeated runs from adding the same user to the
                // role again.
                bool UserResult = await _UserManager.IsInRoleAsync(user, ADMINISTRATION_ROLE);
                if (!UserResult) //If they're not in the role the Add to the administration roles.
                    await _UserManager.AddToRoleAsync(user, ADMINISTRATION_ROLE);
            }
        }
    }
}
