using System;
using System.Linq;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using SPWA.Data;

namespace SPWA.Migrations
{
    /// <summary>
    /// ApplicationUser's own columns on AspNetUsers.
    /// </summary>
    [DbContext(typeof(ApplicationDbContext))]
    [Migration("20191119022433_firtMigration")]
    public partial class firtMigration : Migration
    {
        /// <summary>
        /// Down drops these same names, so a text column added here needs no second edit.
        /// </summary>
        private static readonly string[] TextColumns = { "FirstName", "LastName", "Title", "Salutation", "Affiliation", "oauth", "ProfileImgUrl", "Course" };

        protected override void Up(MigrationBuilder migrationBuilder)
        {
            foreach (var column in TextColumns)
            {
                migrationBuilder.AddColumn<string>(column, "AspNetUsers", nullable: true);
            }
            // Non-null columns need a default for rows already present: 0, false, or new
            // DateTime(1, 1, 1), which is DateTime.MinValue.
            migrationBuilder.AddColumn<int>("Location", "AspNetUsers", nullable: false, defaultValue: 0);
            migrationBuilder.AddColumn<bool>("authProject", "AspNetUsers", nullable: false, defaultValue: false);
            migrationBuilder.AddColumn<int>("projectLockID", "AspNetUsers", nullable: false, defaultValue: 0);
            migrationBuilder.AddColumn<DateTime>("CreatedAt", "AspNetUsers", nullable: false, defaultValue: new DateTime(1, 1, 1));
            migrationBuilder.AddColumn<DateTime>("UpdatedAt", "AspNetUsers", nullable: false, defaultValue: new DateTime(1, 1, 1));
            // This column is nullable, so existing rows get null and no default is needed.
            migrationBuilder.AddColumn<int>("ProjectId", "AspNetUsers", nullable: true);
            migrationBuilder.AddColumn<int>("TermId", "AspNetUsers", nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This drops exactly what Up added, text columns included.
            foreach (var column in TextColumns.Concat(new[] { "Location", "authProject", "projectLockID", "CreatedAt", "UpdatedAt", "ProjectId", "TermId" }))
            {
                migrationBuilder.DropColumn(column, "AspNetUsers");
            }
        }
    }
}
