/*
 * bUnit tests of the home page's setup and of a few simple pages. Rendering Index alone creates
 * the roles and puts the named administrator account in Administrators. The Student page is
 * checked after that setup, while FetchData and EvalCard_PO are only rendered.
 */
using System.Linq;
using System.Threading.Tasks;
using Bunit;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.DependencyInjection;
using SPWA.DataAccess.Data;
using SPWA.Pages;
using SPWA.Shared;
using Xunit;

namespace SPWA.Tests
{
    public class HomeTests
    {
        // The account Pages/Index.cs names as the administrator.
        private const string AdminUserName = "Admin2@BlazorHelpWebsite.com";

        /// <summary>
        /// The account is created without a password, since these tests only need the accounts to
        /// exist.
        /// </summary>
        private static async Task<ApplicationUser> User(SpwaApp app, string name)
        {
            var user = new ApplicationUser { UserName = name, Email = name };
            await app.Scope().GetRequiredService<UserManager<ApplicationUser>>().CreateAsync(user);
            return user;
        }

        private static Task<bool> IsAdministrator(SpwaApp app, ApplicationUser user) =>
            app.Scope().GetRequiredService<UserManager<ApplicationUser>>().IsInRoleAsync(user, "Administrators");

        [Fact]
        public async Task Index_creates_the_four_roles_and_makes_the_named_user_an_administrator()
        {
            using var app = new SpwaApp();
            var admin = await User(app, AdminUserName);
            var plain = await User(app, "pat@example.test");
            using var pages = app.Pages();

            // Only rendering is needed: the roles and the membership are in place once Render
            // returns.
            pages.Render<Index>();

            var roles = app.Scope().GetRequiredService<RoleManager<IdentityRole>>().Roles.Select(role => role.Name).ToList();
            // The names are sorted before comparing, so only the set of four names matters, not
            // their stored order.
            Assert.Equal(new[] { "Administrators", "Judges", "PMs", "Students" }, roles.OrderBy(name => name));
            Assert.True(await IsAdministrator(app, admin));
            Assert.False(await IsAdministrator(app, plain));
        }

        [Fact]
        public async Task Index_grants_nothing_when_the_named_user_is_missing()
        {
            using var app = new SpwaApp();
            var plain = await User(app, "pat@example.test");
            using var pages = app.Pages();

            pages.Render<Index>();

            Assert.False(await IsAdministrator(app, plain));
            // With the named account absent, Administrators stays empty rather than taking another
            // user.
            Assert.Empty(await app.Scope().GetRequiredService<UserManager<ApplicationUser>>().GetUsersInRoleAsync("Administrators"));
        }

        [Fact]
        public async Task Students_lists_plain_users_and_leaves_administrators_out()
        {
            using var app = new SpwaApp();
            var plain = await User(app, "pat@example.test");
            await User(app, AdminUserName);
            using var pages = app.Pages();
            // Index runs first, so the administrator is already in Administrators when Student
            // decides whom to list.
            pages.Render<Index>();

            var cells = pages.Render<Student>().FindAll("td").Select(cell => cell.TextContent).ToList();

            // There are exactly three cells: the plain user's id, user name and email.
            Assert.Equal(new[] { plain.Id, plain.UserName, plain.Email }, cells);
        }

        [Fact]
        public void FetchData_renders_its_page()
        {
            using var app = new SpwaApp();
            using var pages = app.Pages();

            var page = pages.Render<FetchData>();

            Assert.Equal("Weather forecast", page.Find("h1").TextContent);
        }

        [Fact]
        public void The_product_owner_card_links_to_its_evaluation()
        {
            // The card is rendered in a bare context with no app services.
            using var pages = new BunitContext();

            var card = pages.Render<EvalCard_PO>();

            Assert.Equal("/evalques_po", card.Find("a").GetAttribute("href"));
            Assert.Contains("Product Owner", card.Markup);
        }
    }
}
