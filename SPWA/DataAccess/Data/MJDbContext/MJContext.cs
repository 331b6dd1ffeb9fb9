/*
 * EF Core context that maps Project and nine model types, each to a table named after its DbSet.
 * ProjectContext also maps Project to a table named Project, but only ProjectContext sets
 * Project's required and length rules.
 */
using Project.Data.Project;
using Microsoft.EntityFrameworkCore;

namespace SPWA.DataAccess.Data.MJDbContext {
    public class MJContext : DbContext {
        public MJContext() {
        }
        /// <summary>
        /// This is the only constructor that passes options to the base, because OnConfiguring sets
        /// no provider.
        /// </summary>
        public MJContext (DbContextOptions<MJContext> options) : base (options){
        }
        /// <summary>
        /// Project is written with its full name because a bare Project here resolves to the root
        /// namespace.
        /// </summary>
        public DbSet<Project.Data.Project.Project> Project { get; set; }
        public DbSet<Models.Course> Course { get; set; }
        public DbSet<Models.CourseQuestions> CourseQuestions { get; set; }
        public DbSet<Models.Email> Email { get; set; }
        public DbSet<Models.Evaluation> Evaluation { get; set; }
        public DbSet<Models.Grade> Grade { get; set; }
        public DbSet<Models.Placeholder> Placeholder { get; set; }
        public DbSet<Models.Question> Question { get; set; }
        public DbSet<Models.Template> Template { get; set; }
        public DbSet<Models.Term> Term { get; set; }
        
        protected override void OnConfiguring (DbContextOptionsBuilder optionsBuilder) {
        }

        protected override void OnModelCreating (ModelBuilder modelBuilder) {
            // Table names are set explicitly, so renaming a DbSet property does not change the
            // table it maps to.
            modelBuilder.Entity<Project.Data.Project.Project>().ToTable("Project");
            
            modelBuilder.Entity<Models.Course>().ToTable("Course");
            modelBuilder.Entity<Models.CourseQuestions>().ToTable("CourseQuestions");
            modelBuilder.Entity<Models.Email>().ToTable("Email");
            modelBuilder.Entity<Models.Evaluation>().ToTable("Evaluation");
            modelBuilder.Entity<Models.Grade>().ToTable("Grade");
            modelBuilder.Entity<Models.Placeholder>().ToTable("Placeholder");
            modelBuilder.Entity<Models.Question>().ToTable("Question");
            modelBuilder.Entity<Models.Template>().ToTable("Template");
            modelBuilder.Entity<Models.Term>().ToTable("Term");
        }
    }
}
