/*
 * Entity for a question with default, value and display settings, reachable from courses and
 * grades.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SPWA.DataAccess.Data.Models
{
    public class Question
    {
        [Key]
        public int QuestionID { get; set; }
        public string text { get; set; }
        /// <summary>
        /// Default, value and display are plain integers; their lowercase names must be matched
        /// exactly in queries.
        /// </summary>
        public int Default { get; set; }
        public int value { get; set; }
        public int display { get; set; }

        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }

        // navigation property
        public ICollection<CourseQuestions> CoursesQuestions { get; set; }
        public ICollection<Grade> Grades { get; set; }
    }
}
