using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Project.Data.Project;
using SPWA.Data;
using SPWA.DataAccess.Data;
using SPWA.DataAccess.Data.CourseQuestionServices;
using SPWA.DataAccess.Data.CourseService;
using SPWA.DataAccess.Data.EmailService;
using SPWA.DataAccess.Data.EvaluationServices;
using SPWA.DataAccess.Data.GradeService;
using SPWA.DataAccess.Data.MJDbContext;
using SPWA.DataAccess.Data.PlaceholderServices;
using SPWA.DataAccess.Data.QuestionServices;
using SPWA.DataAccess.Data.TemplateServices;
using SPWA.DataAccess.Data.TermServices;

var builder = WebApplication.CreateBuilder(args);
// Serves the framework's and the MatBlazor library's files from the build output in every environment.
builder.WebHost.UseStaticWebAssets();
var services = builder.Services;

// One SQLite file serves all three contexts; the connection string is read when a context is made.
void UseDatabase(DbContextOptionsBuilder options) => options.UseSqlite(builder.Configuration.GetConnectionString("DefaultConnection"));
services.AddDbContext<ApplicationDbContext>(options =>
{
    UseDatabase(options);
    // The migrations come without a model snapshot, so EF always sees model changes pending.
    options.ConfigureWarnings(warnings => warnings.Ignore(RelationalEventId.PendingModelChangesWarning));
});
services.AddDbContext<MJContext>(UseDatabase);
services.AddDbContext<ProjectContext>(UseDatabase);

services.AddIdentity<ApplicationUser, IdentityRole>()
    .AddEntityFrameworkStores<ApplicationDbContext>()
    .AddDefaultTokenProviders();
services.AddAuthentication().AddGoogle("Google", options =>
{
    var google = builder.Configuration.GetSection("Authentication:Google");
    options.ClientId = google["ClientId"];
    options.ClientSecret = google["ClientSecret"];
    options.AuthorizationEndpoint = google["AuthorizationEndpoint"];
    options.TokenEndpoint = google["TokenEndpoint"];
    options.UserInformationEndpoint = google["UserInformationEndpoint"];
    // A refusal at the sign-in service reaches GoogleLogin's callback as its remoteError.
    options.Events.OnRemoteFailure = context =>
    {
        context.Response.Redirect("/GoogleLogin?handler=Callback&remoteError=" + Uri.EscapeDataString(context.Failure.Message));
        context.HandleResponse();
        return Task.CompletedTask;
    };
});

services.AddScoped<ProjectService>();
services.AddScoped<EvaluationServices>();
services.AddScoped<EvaluationService>();
services.AddScoped<CourseService>();
services.AddScoped<CourseQuestionServices>();
services.AddScoped<EmailService>();
services.AddScoped<GradeService>();
services.AddScoped<PlaceholderServices>();
services.AddScoped<QuestionServices>();
services.AddScoped<TemplateServices>();
services.AddScoped<TermService>();
services.AddScoped<WeatherForecastService>();

// Pages live beside their features (LoginFeatures/...), not only under Pages/.
services.AddRazorPages(options => options.RootDirectory = "/");
services.AddServerSideBlazor();

var app = builder.Build();
// MJContext's tables first (EnsureCreated acts only on an empty database), then Identity's
// through ApplicationDbContext's migrations.
using (var scope = app.Services.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<MJContext>().Database.EnsureCreated();
    scope.ServiceProvider.GetRequiredService<ApplicationDbContext>().Database.Migrate();
}

app.UseRouting();
app.UseAuthentication();
app.UseAuthorization();
app.MapStaticAssets();
app.MapRazorPages();
app.MapBlazorHub();
app.MapFallbackToPage("/Pages/_Host");
app.Run();
