using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using SPWA.Data;

namespace SPWA.Migrations
{
    [DbContext(typeof(ApplicationDbContext))]
    [Migration("20191119022433_firtMigration")]
    public partial class firtMigration : Migration
    {
    }
}
