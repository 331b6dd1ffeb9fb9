using System.Collections.Generic;
using SPWA.DataAccess.Data.Models;

namespace SPWA.Pages
{
    public partial class EvalSE
    {
        /// <summary>
        /// Refreshed from GetEvaluationAsync for the signed-in student after each save.
        /// </summary>
        private List<Evaluation> evaluations;
        /// <summary>
        /// Null until a sprint is chosen; SaveEval saves nothing while it is not a number.
        /// </summary>
        private string sprintSE;
    }
}
