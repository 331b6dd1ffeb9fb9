/*
 * Starts the program, fetches the home page, and checks the databases it prepared at start.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using SPWA.Data;
using SPWA.DataAccess.Data.MJDbContext;
using Xunit;

namespace SPWA.Tests
{
    public class StartTests
    {
        [Fact]
        public async Task Root_serves_the_welcome_heading_over_the_created_schema()
        {
            using var app = new SpwaApp();

            var page = await app.CreateClient().GetStringAsync("/");

            Assert.Contains("<h1>Welcome to the Senior Project Web Application</h1>", page);
            var scope = app.Scope();
            // The evaluation table is readable but empty on a new database.
            Assert.Empty(scope.GetRequiredService<MJContext>().Evaluation.ToList());
            // The identity store already holds four roles after start.
            Assert.Equal(4, scope.GetRequiredService<ApplicationDbContext>().Roles.Count());
        }
    }
}
