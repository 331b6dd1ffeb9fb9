/*
 * Reads and writes Project rows through the ProjectContext passed to the constructor. Each method
 * runs its query synchronously and wraps the result in a completed Task, so awaiting it never
 * frees the thread during database work. Create and update call SaveChanges at once, so every call
 * is its own save.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using SPWA.DataAccess.Data;

namespace Project.Data.Project
{
    public class ProjectService
    {
        private readonly ProjectContext _context;

        public ProjectService(ProjectContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Returns null when no project has the given id.
        /// </summary>
        public async Task<Project> GetSelectProjectAsync(int projectId)
        {
            // FirstOrDefault runs the query here. The Task.FromResult calls only wrap the entity
            // that is already loaded, or null.
            var project = await Task.FromResult(_context.Project.FirstOrDefault(project => project.Id == projectId));
            return await Task.FromResult(project);
        }

        public async Task<List<Project>> GetProjectAsync(string strCurrentUser)
        {
            var colProject = new List<Project>();
            // Both branches load every project. Neither branch filters by strCurrentUser.
            if (strCurrentUser == "Admin@portal.example")
            {
                colProject = _context.Project.Select(project => project).ToList();
                return await Task.FromResult(colProject);
            }
            else 
            {
                colProject = _context.Project.Select(project => project).ToList();
                return await Task.FromResult(colProject); 
            }
        }
        
        /// <summary>
        /// SaveChanges runs before the return, so a store-generated Id is already set on the
        /// returned object.
        /// </summary>
        public Task<Project> CreateProjectAsync(Project objProject)
        {
            _context.Project.Add(objProject);
            _context.SaveChanges();
            return Task.FromResult(objProject);
        }

        /// <summary>
        /// Only Title, Details, MaxStudents, IsActive, isLock and UserLockID are copied. OwnerId,
        /// Semester, RequiredSkills, TermID, IsApproved and Members keep their stored values.
        /// </summary>
        public Task<bool> UpdateProjectAsync(Project objProject)
        {
            // The loaded entity is tracked, so setting its properties is what SaveChanges writes.
            // If no row has that Id, the method returns false and saves nothing.
            var existingProject = _context.Project.Where(x => x.Id == objProject.Id).FirstOrDefault();

            if (existingProject != null)
            {
                existingProject.Title = objProject.Title;
                existingProject.Details = objProject.Details;
                existingProject.MaxStudents = objProject.MaxStudents;
                existingProject.IsActive = objProject.IsActive;
                existingProject.isLock = objProject.isLock; 
                existingProject.UserLockID = objProject.UserLockID; 
                _context.SaveChanges();
            }
            else
            {
                return Task.FromResult(false);
            }

            return Task.FromResult(true);
        }
    }
}
