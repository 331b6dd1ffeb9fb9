/*
 * Entity for a course, keyed by a string CourseID and linked to many CourseQuestions rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SPWA.DataAccess.Data.Models
{
    public class Course
    {
        /// <summary>
        /// The key is assigned by the caller, not by the database, and forms show it labelled
        /// "Number".
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Display(Name = "Number")]
        public string CourseID { get; set; }
        public string CourseName { get; set; }
        public int TermId { get; set; }
        public int Active { get; set; }

        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }

        // navigation property
        public ICollection<CourseQuestions> CoursesQuestions { get; set; }
    }
}
