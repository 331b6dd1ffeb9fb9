/*
 * Entity for a term, holding its dates, location, URLs, tokens and per-term switches. It links to
 * users, projects, emails and grades through the collection properties at the end.
 */
using Project.Data.Project;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SPWA.DataAccess.Data.Models
{
    public class Term
    {
        [Key]
        public int TermID { get; set; }
        public string Name { get; set; }
        public int TermYear { get; set; }
        /// <summary>
        /// These three flags switch term-wide behaviour; Active, AllowJudgeLogin and ShowGrade all
        /// default to false on a new instance.
        /// </summary>
        public bool Active { get; set; }
        public bool AllowJudgeLogin { get; set; }
        public bool ShowGrade { get; set; }
        public int StudentPerJudge { get; set; }
        public string Location { get; set; }
        public string MapUrl { get; set; }
        public string SeniorProjectUrl { get; set; }
        /// <summary>
        /// These tokens are plain string columns; nothing in this model restricts or encrypts their
        /// values.
        /// </summary>
        public string SeniorProjectToken { get; set; }
        public string RegistrationTokenOne { get; set; }
        public string RegistrationTokenTwo { get; set; }
        public string RegistrationTokenThree { get; set; }
        public string LiveUrl { get; set; }
        public string DevUrl { get; set; }
        public string NoProfileImageUrl { get; set; }
        /// <summary>
        /// These settings are stored as plain integers; no navigation property ties them to
        /// Template or any other entity here.
        /// </summary>
        public int MailFrom { get; set; }
        public int ResetPasswordTemplate { get; set; }
        public int ConfirmTemplate { get; set; }
        public int InitianteRegistration { get; set; }
        public int AcceptConfirmation { get; set; }
        public int RejectInviteTemplate { get; set; }
        public int AcceptInviteTemplate { get; set; }
        public int Display { get; set; }
        /// <summary>
        /// Deadline, StartTerm and EndTerm are non-nullable, so each defaults to DateTime.MinValue
        /// when not set.
        /// </summary>
        public DateTime Deadline { get; set; }
        public DateTime StartTerm { get; set; }
        public DateTime EndTerm { get; set; }

        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }

        // navigation property
        public ICollection<ApplicationUser> ApplicationUser { get; set; }
        /// <summary>
        /// The element type is written with its full namespace, Project.Data.Project.Project, the
        /// type imported by the using directive at the top.
        /// </summary>
        public ICollection<Project.Data.Project.Project> Project { get; set; }
        public ICollection<Email> EmailsList { get; set; }
        public ICollection<Grade> GradesList { get; set; }
    }
}
