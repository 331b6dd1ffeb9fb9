using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using SPWA.Data;

namespace SPWA.Migrations
{
    [DbContext(typeof(ApplicationDbContext))]
    [Migration("20191119011558_firstMigration")]
    public partial class firstMigration : Migration
    {
    }
}
