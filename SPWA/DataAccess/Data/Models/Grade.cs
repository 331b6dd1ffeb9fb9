/*
 * Entity for a grade given on a question within a term, with a comment and a state code.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace SPWA.DataAccess.Data.Models
{
    public class Grade
    {
        public int GradeID { get; set; }
        /// <summary>
        /// The score column is named with a lowercase value; queries and mappings must use that
        /// exact name.
        /// </summary>
        public int value { get; set; }
        public string Comment { get; set; }
        public int State { get; set; }

        public int StudentID { get; set; }
        public int JudgeID { get; set; }
        public int TermID { get; set; }
        public int QuestionID { get; set; }

        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }

        // navigation property

        public Question Question { get; set; }
        /// <summary>
        /// The user navigation property here is named Application, not ApplicationUser as in the
        /// other models.
        /// </summary>
        public ApplicationUser Application { get; set; }
        public Term Term { get; set; }
    }
}
