/*
 * EF Core context that exposes Project rows and sets their column rules. Title, Details and
 * OwnerId are required, and length limits also cover RequiredSkills and Semester.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

namespace Project.Data.Project
{
    public class ProjectContext : DbContext
    {
        public virtual DbSet<Project> Project { get; set; }

        /// <summary>
        /// The parameterless constructor passes no options, and OnConfiguring adds none, so a
        /// provider has to be supplied some other way.
        /// </summary>
        public ProjectContext()
        {
        }

        public ProjectContext(DbContextOptions<ProjectContext> options)
            : base(options)
        {
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            if (!optionsBuilder.IsConfigured)
            {
            }
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.HasAnnotation("ProductVersion", "2.2.0-rtm-35687");

            modelBuilder.Entity<Project>(entity =>
            {
                // IsRequired makes the column non-nullable, so saving a project with null Details
                // fails at the database.
                entity.Property(e => e.Details)
                    .IsRequired()
                    .HasMaxLength(500);

                // 450 is the length ASP.NET Core Identity uses for its string user keys.
                entity.Property(e => e.OwnerId)
                    .IsRequired()
                    .HasMaxLength(450);

                // Title and RequiredSkills share a 45-character limit. Semester is capped at 15
                // characters.
                entity.Property(e => e.RequiredSkills).HasMaxLength(45);

                entity.Property(e => e.Semester).HasMaxLength(15);

                entity.Property(e => e.Title)
                    .IsRequired()
                    .HasMaxLength(45);
            });
        }
    }
}
