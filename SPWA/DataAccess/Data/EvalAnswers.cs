/*
 * Plain data holder with three mutable string properties, all null until set.
 */
using System;

namespace SPWA.DataAccess.Data
{
    public class EvalAnswers
    {
        public String Questions { get; set; }
        public String Student1{ get; set; }
        public String Student2 { get; set; }
    }
}
