/*
 * Entity for an email record that ties an address to a term, a template and a user.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace SPWA.DataAccess.Data.Models
{
    public class Email
    {
        [Key]
        public int EmailID { get; set; }
        public string Address { get; set; }
        public int TermID { get; set; }
        public int TemplateID { get; set; }
        /// <summary>
        /// Has navigation properties for Term, Template and ApplicationUser, alongside the TermID
        /// and TemplateID integer columns.
        /// </summary>
        public int UserId { get; set; }

        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }

        // navigation property

        public Term Term { get; set; }
        public Template Template { get; set; }
        public ApplicationUser ApplicationUser { get; set; }
    }
}
