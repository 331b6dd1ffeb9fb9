/*
 * Entity holding one evaluation for a sprint, with its answers kept as a single string.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SPWA.DataAccess.Data.Models
{
    public class Evaluation
    {
        public int EvaluationID { get; set; }
        public string EvalType { get; set; }
        public int Sprint { get; set; }

        /// <summary>
        /// StudentId is a string, unlike the integer IDs used elsewhere in these models.
        /// </summary>
        public string StudentId { get; set; }
        public string QAnswers { get; set; }

        // navigation property
        public ApplicationUser ApplicationUser { get; set; }
    }
}
