/*
 * bUnit tests of the Projects page against ProjectContext, each signed in through app.Pages as a
 * given user and, optionally, a role. Administrators create and edit projects through a modal. A
 * user locks a project, and only the lock holder then sees the release button. Students apply from
 * the Read More dialog, which stores the project id on their account.
 */
using System.Linq;
using System.Threading.Tasks;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.DependencyInjection;
using Project.Data.Project;
using SPWA.DataAccess.Data;
using SPWA.Pages;
using Xunit;
using ProjectRow = Project.Data.Project.Project;

namespace SPWA.Tests
{
    public class ProjectsTests
    {
        /// <summary>
        /// Single fails if a save adds a second project, since each test stores at most one.
        /// </summary>
        private static ProjectRow Stored(SpwaApp app) =>
            app.Scope().GetRequiredService<ProjectContext>().Project.Single();

        /// <summary>
        /// Seeds one unlocked project for three students, owned by "owner", so no test user owns
        /// it.
        /// </summary>
        private static async Task<ProjectRow> Seed(SpwaApp app) =>
            await app.Scope().GetRequiredService<ProjectService>().CreateProjectAsync(
                new ProjectRow { Title = "Robot", Details = "Build a robot", MaxStudents = 3, OwnerId = "owner", isLock = false });

        /// <summary>
        /// Takes the first matching button in page order.
        /// </summary>
        private static Task Press(IRenderedComponent<Projects> page, string text) =>
            page.FindAll("button").First(button => button.TextContent.Trim() == text).ClickAsync(new());

        private static async Task Fill(IRenderedComponent<Projects> page, string title, string details, string students)
        {
            // Only fields inside the open modal are filled, and they are found by their
            // placeholders.
            await page.Find(".modal input[placeholder=Title]").ChangeAsync(new ChangeEventArgs { Value = title });
            await page.Find(".modal input[placeholder=Description]").ChangeAsync(new ChangeEventArgs { Value = details });
            await page.Find(".modal input[placeholder='Number of students']").ChangeAsync(new ChangeEventArgs { Value = students });
        }

        [Fact]
        public async Task An_administrator_submits_a_new_unlocked_project_and_its_card_appears()
        {
            using var app = new SpwaApp();
            using var pages = app.Pages("admin@example.test", "Administrators");
            var page = pages.Render<Projects>();

            await Press(page, "Submit New Project");
            // The modal's primary button is disabled while the form is empty.
            Assert.True(page.Find(".modal button.btn-primary").HasAttribute("disabled"));
            await Fill(page, "Robot", "Build a robot", "4");
            await Press(page, "Save");

            var project = Stored(app);
            // The new project's OwnerId is the signed-in user name, and the project starts
            // unlocked.
            Assert.Equal(("Robot", "Build a robot", 4, "admin@example.test", false), (project.Title, project.Details, project.MaxStudents, project.OwnerId, project.isLock));
            // The card shows the title in upper case.
            Assert.Contains("ROBOT", page.Find(".mat-card").TextContent);
            Assert.Contains("Lock Project", page.Find(".mat-card").TextContent);
        }

        [Fact]
        public async Task An_administrator_edits_a_project()
        {
            using var app = new SpwaApp();
            await Seed(app);
            using var pages = app.Pages("admin@example.test", "Administrators");
            var page = pages.Render<Projects>();

            // Edits closed with X stay off the card and out of the next update (the lock).
            await Press(page, "Edit Project");
            await Fill(page, "Rover", "Build a rover", "5");
            await page.Find(".modal button.close").ClickAsync(new());
            // Closing with X left the card on the old title.
            Assert.Contains("ROBOT", page.Find(".mat-card").TextContent);
            await Press(page, "Lock Project");
            // Locking asks for confirmation, and the modal's primary button confirms.
            await page.Find(".modal button.btn-primary").ClickAsync(new());
            Assert.Equal(("Robot", true), (Stored(app).Title, Stored(app).isLock));

            await Press(page, "Edit Project");
            await Fill(page, "Rover", "Build a rover", "5");
            // #isActive is a checkbox, set by a change to true.
            await page.Find("#isActive").ChangeAsync(new ChangeEventArgs { Value = true });
            await Press(page, "Save");

            var project = Stored(app);
            // isLock stays true after the edit, so saving an edit keeps the earlier lock.
            Assert.Equal(("Rover", "Build a rover", 5, true, true), (project.Title, project.Details, project.MaxStudents, project.IsActive, project.isLock));
            Assert.Contains("ROVER", page.Find(".mat-card").TextContent);
        }

        [Fact]
        public async Task Create_and_edit_are_absent_for_a_user_outside_Administrators()
        {
            using var app = new SpwaApp();
            await Seed(app);
            using var pages = app.Pages("sam@example.test", "Students");

            var markup = pages.Render<Projects>().Markup;

            // A Students user gets neither the create button nor the edit button.
            Assert.DoesNotContain("Submit New Project", markup);
            Assert.DoesNotContain("Edit Project", markup);
        }

        [Fact]
        public async Task The_lock_holder_locks_and_releases_while_others_see_neither_button()
        {
            using var app = new SpwaApp();
            await Seed(app);
            // A user with no role.
            using var pages = app.Pages("lee@example.test");
            var page = pages.Render<Projects>();

            await Press(page, "Lock Project");
            await page.Find(".modal button.btn-primary").ClickAsync(new());
            // UserLockID records the locking user's name.
            Assert.Equal((true, "lee@example.test"), (Stored(app).isLock, Stored(app).UserLockID));
            using (var others = app.Pages("kim@example.test"))
            {
                // Another user, in a separate context, sees neither Lock nor Release on the locked
                // card.
                var actions = others.Render<Projects>().Find(".mat-card-actions").TextContent;
                Assert.DoesNotContain("Lock Project", actions);
                Assert.DoesNotContain("Release Project", actions);
            }

            await Press(page, "Release Project");
            await page.Find(".modal button.btn-primary").ClickAsync(new());
            // Releasing sets UserLockID to "" rather than null, and Lock Project returns for the
            // holder.
            Assert.Equal((false, ""), (Stored(app).isLock, Stored(app).UserLockID));
            Assert.Contains("Lock Project", page.Find(".mat-card-actions").TextContent);
        }

        [Fact]
        public async Task A_student_reads_more_and_applies_to_become_a_member()
        {
            using var app = new SpwaApp();
            var project = await Seed(app);
            foreach (var name in new[] { "sam@example.test", "kim@example.test" })
            {
                // Apply writes the project id onto the user's account, so both accounts must exist
                // first.
                await app.Scope().GetRequiredService<UserManager<ApplicationUser>>().CreateAsync(new ApplicationUser { UserName = name, Email = name });
            }
            // An earlier applicant stays a member.
            using (var earlier = app.Pages("kim@example.test", "Students"))
            {
                var first = earlier.Render<Projects>();
                await Press(first, "Read More");
                await Press(first, "Apply");
            }
            using var pages = app.Pages("sam@example.test", "Students");
            var page = pages.Render<Projects>();

            await Press(page, "Read More");
            // Read More opens a dialog with the project's details.
            Assert.Contains("Build a robot", page.Find(".mat-dialog").TextContent);
            await Press(page, "Apply");

            var users = app.Scope().GetRequiredService<UserManager<ApplicationUser>>();
            // The project id is found on both accounts, read afresh through UserManager.
            Assert.Equal(project.Id, (await users.FindByNameAsync("sam@example.test")).ProjectId);
            Assert.Equal(project.Id, (await users.FindByNameAsync("kim@example.test")).ProjectId);
            await Press(page, "Back");
            // Back closes the dialog.
            Assert.Empty(page.FindAll(".mat-dialog"));
        }
    }
}
