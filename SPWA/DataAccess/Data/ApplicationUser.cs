/*
 * Extends the ASP.NET Core Identity user with profile fields, a Grade collection and optional
 * links to a project and a term.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Identity;
using Project.Data.Project;
using SPWA.DataAccess.Data.Models;

namespace SPWA.DataAccess.Data {
    public class ApplicationUser : IdentityUser
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Title { get; set; }
        public string Salutation { get; set; }
        public string Affiliation { get; set; }
        public int Location { get; set; }
        public string oauth { get; set; }
        public bool authProject { get; set; }
        /// <summary>
        /// projectLockID is a non-nullable int, so a user with no lock holds 0.
        /// </summary>
        public int projectLockID { get; set; }
        public string ProfileImgUrl { get; set; }
        public string Course { get; set; }
        
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        public ICollection<Grade> Grades { get; set; }
        /// <summary>
        /// ProjectId and TermId are nullable, so a user may carry no project or term id.
        /// </summary>
        public int? ProjectId { get; set; }
        public int? TermId { get; set; }
        
    }
}
