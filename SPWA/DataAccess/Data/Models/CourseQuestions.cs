/*
 * Entity joining one Course to one Question, with per-course Display and Value settings.
 */
using System;

namespace SPWA.DataAccess.Data.Models
{
    public class CourseQuestions
    {
        /// <summary>
        /// Matches the ClassName plus ID naming, which Entity Framework Core takes as the key by
        /// convention.
        /// </summary>
        public int CourseQuestionsID { get; set; }
        public int Display { get; set; }
        public int Value { get; set; }
        public string CourseID { get; set; }
        public int QuestionID { get; set; }

        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }

        // navigation property
        public Course Course { get; set; }
        public Question Question { get; set; }
    }
}
