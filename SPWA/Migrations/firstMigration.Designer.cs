namespace SPWA.Migrations
{
    using SPWA.Data;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    
    [DbContext(typeof(ApplicationDbContext))]
    [Migration("20191119011558_firstMigration")]
    public partial class firstMigration
        :Migration
    {
    }
}
