using System;
using System.IO;
using Bunit;
using Microsoft.AspNetCore.Authentication.Google;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Project.Data.Project;
using SPWA.DataAccess.Data.EvaluationServices;

namespace SPWA.Tests
{
    /// <summary>
    /// The program started through its own Program on a fresh SQLite file, its Google handler
    /// talking to the sign-in stand-in in memory.
    /// </summary>
    public sealed class SpwaApp : WebApplicationFactory<Program>
    {
        private readonly string database = Path.Combine(Path.GetTempPath(), $"spwa-test-{Guid.NewGuid():N}.db");

        public WebApplicationFactory<GoogleSignIn.Program> SignInService { get; } = new WebApplicationFactory<GoogleSignIn.Program>();

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            builder.UseSetting("ConnectionStrings:DefaultConnection", $"Data Source={database};Pooling=False");
            builder.ConfigureServices(services => services.PostConfigure<GoogleOptions>("Google",
                options => options.Backchannel = SignInService.CreateDefaultClient()));
        }

        /// <summary>A scope of the program's own services.</summary>
        public IServiceProvider Scope() => Services.CreateScope().ServiceProvider;

        /// <summary>A bUnit context whose pages get the program's services, signed in as user with roles.</summary>
        public BunitContext Pages(string user = null, params string[] roles)
        {
            var context = new BunitContext();
            var scope = Scope();
            context.Services.AddFallbackServiceProvider(scope);
            // OwningComponentBase pages resolve their service in a scope of bUnit's own container.
            context.Services.AddScoped(_ => scope.GetRequiredService<ProjectService>());
            context.Services.AddScoped(_ => scope.GetRequiredService<EvaluationServices>());
            var authorization = context.AddAuthorization();
            if (user != null)
            {
                authorization.SetAuthorized(user);
                authorization.SetRoles(roles);
            }
            return context;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            SignInService.Dispose();
            File.Delete(database);
        }
    }
}
