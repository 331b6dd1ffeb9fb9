/*
 * Entity for a reusable message with a name, subject and body.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace SPWA.DataAccess.Data.Models
{
    public class Template
    {
        /// <summary>
        /// Referenced from Email through its TemplateID column.
        /// </summary>
        [Key]
        public int TemplateID { get; set; }
        public string Name { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }

        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
    }
}
