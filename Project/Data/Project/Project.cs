/*
 * Entity for a project record, holding its members, lock state and approval flags. ProjectContext
 * sets its column rules and ProjectService reads and updates it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SPWA.DataAccess.Data;

namespace Project.Data.Project
{
    public class Project
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Details { get; set; }
        public int MaxStudents { get; set; }
        public string RequiredSkills { get; set; } 
        public string OwnerId { get; set; }
        public ICollection<ApplicationUser> Members { get; set; }

        public Project()
        {
            // Members starts as an empty list, so a newly built project can take members without a
            // null check.
            Members = new List<ApplicationUser>();
        }
        /// <summary>
        /// isLock, IsActive and IsApproved are nullable, so a row may hold no value.
        /// UpdateProjectAsync copies isLock and IsActive but never IsApproved.
        /// </summary>
        public bool? isLock { get; set; }
        public string UserLockID { get; set; }
        public string Semester { get; set; }
        public bool? IsActive { get; set; }
        public bool? IsApproved { get; set; }
        public string TermID { get; set; }
    }
}
