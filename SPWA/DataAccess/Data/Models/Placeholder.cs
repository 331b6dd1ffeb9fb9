/*
 * Entity for a named text value, with a Code, text and Value, scoped to one term.
 */
using System;

namespace SPWA.DataAccess.Data.Models
{
    public class Placeholder
    {
        /// <summary>
        /// Matches the ClassName plus ID naming, so Entity Framework Core uses it as the key by
        /// convention.
        /// </summary>
        public int PlaceholderID { get; set; }
        public string Code { get; set; }
        public string text { get; set; }
        public string Value { get; set; }
        public int TermID { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }

        // navigation property
        public Term Term { get; set; }
    }
}
