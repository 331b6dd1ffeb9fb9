/*
 * A routable Blazor page that lists every user who is not in the "Administrators" role in a
 * MatBlazor table. When the component initializes, OnInitializedAsync awaits GetUsers. GetUsers
 * reads users from the injected UserManager and fills the ColUsers field. BuildRenderTree then
 * passes ColUsers to the table as its Items, so the table starts empty and shows users on the
 * render that follows loading.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Identity;
using SPWA.DataAccess.Data;

namespace SPWA.Pages
{
    /// <summary>
    /// The page is served at the /students path.
    /// </summary>
    [Route("/students")]
    public class Student : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Each builder call has its own fixed sequence number, which the renderer uses to
            // compare one render with the next. The numbers may skip values, as 19 to 23 does, but
            // each must stay unique and tied to its position in the code.
            builder.AddMarkupContent(0,
                "<style>\r\n" +
                "    .mat-table-format{\r\n" +
                "        table-layout:fixed;\r\n" +
                "        flex-wrap:wrap;\r\n" +
                "    }\r\n\r\n" +
                "    .mat-column{\r\n" +
                "        table-layout:fixed;\r\n" +
                "    }\r\n" +
                "</style>\r\n\r\n");

            builder.OpenComponent<MatCard>(1);
            builder.AddAttribute(2, "Class", "mat-elevation-z1");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.AddMarkupContent(4, "\r\n    ");
                cardBuilder.OpenComponent<MatDialogTitle>(5);
                cardBuilder.AddAttribute(6, "Style", "font-family:'Nunito';font-size:x-large;");
                cardBuilder.AddAttribute(7, "Class", "font-weight-bold");
                cardBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(titleBuilder =>
                {
                    titleBuilder.AddContent(9, "Students");
                }));
                cardBuilder.CloseComponent();
                cardBuilder.AddMarkupContent(10, "\r\n");
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(11, "\r\n<p></p>\r\n");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "mat-elevation-z1");
            builder.AddMarkupContent(14, "\r\n    ");

            // Table of users
            builder.OpenComponent<MatTable<ApplicationUser>>(15);
            // The table gets whatever list ColUsers refers to at render time. Because GetUsers
            // replaces the list, the next render hands the table the new instance.
            builder.AddAttribute(16, "Items", ColUsers);
            builder.AddAttribute(17, "class", "mat-elevation-z5");
            builder.AddAttribute(18, "MatTableHeader", (RenderFragment)(headerBuilder =>
            {
                headerBuilder.AddMarkupContent(19,
                    "\r\n            <th>ID</th>\r\n" +
                    "            <th>UserName</th>\r\n" +
                    "            <th>Email</th>\r\n        ");
            }));
            // The table calls this fragment once per item, with context set to that row's user.
            builder.AddAttribute(23, "MatTableRow", (RenderFragment<ApplicationUser>)(context => rowBuilder =>
            {
                rowBuilder.AddMarkupContent(24, "\r\n            ");
                rowBuilder.OpenElement(25, "td");
                rowBuilder.AddAttribute(26, "class", "mat-column");
                // Only the ID column has a fixed width of 40%. The username column is auto and the
                // email column sets no width.
                rowBuilder.AddAttribute(27, "style", "width:40%");
                rowBuilder.AddContent(28, context.Id);
                rowBuilder.CloseElement();

                rowBuilder.AddMarkupContent(29, "\r\n            ");
                rowBuilder.OpenElement(30, "td");
                rowBuilder.AddAttribute(31, "class", "mat-column");
                rowBuilder.AddAttribute(32, "style", "width:auto");
                rowBuilder.AddContent(33, context.UserName);
                rowBuilder.CloseElement();

                rowBuilder.AddMarkupContent(34, "\r\n            ");
                rowBuilder.OpenElement(35, "td");
                rowBuilder.AddAttribute(36, "class", "mat-column");
                rowBuilder.AddContent(37, context.Email);
                rowBuilder.CloseElement();
                rowBuilder.AddMarkupContent(38, "\r\n        ");
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(39, "\r\n");
            builder.CloseElement();
        }

        [Inject]
        private RoleManager<IdentityRole> _RoleManager { get; set; }

        /// <summary>
        /// Supplies both the Users query and the per-user role checks in GetUsers.
        /// </summary>
        [Inject]
        private UserManager<ApplicationUser> _UserManager { get; set; }

        // Table Data
        private List<ApplicationUser> ColUsers = new List<ApplicationUser>();
        // Messages
        private string strError = "";

        /// <summary>
        /// Blazor renders the page again once this task completes, which is when the loaded users
        /// appear.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await GetUsers();

        }

        public async Task GetUsers()
        {
            // Starting from a new list means a repeated call rebuilds the rows rather than adding
            // duplicates.
            ColUsers = new List<ApplicationUser>();

            // The projection copies only the ID, username and email, and puts a masked placeholder
            // in PasswordHash, so the real hash never reaches the page's objects.
            var users = _UserManager.Users.Select(x => new ApplicationUser { Id = x.Id, UserName = x.UserName, Email = x.Email, PasswordHash = "*****" });

            foreach (var user in users)
            {
                // Runs one awaited role check per user. For example, with three users of whom one
                // is an administrator, two rows are shown.
                var IsAdmin = await _UserManager.IsInRoleAsync(user, "Administrators");

                if (!IsAdmin)
                {
                    ColUsers.Add(user);
                }
            }
        }
    }
}
