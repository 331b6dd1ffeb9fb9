using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SPWA.DataAccess.Data.Models;

namespace SPWA.DataAccess.Data.MJDbContext
{
    public class EvaluationService
    {
        //database setup varibale
        private readonly MJContext _context;

        #region Initialization

        /// <summary>
        /// Constructor that initializes the database context
        /// </summary>
        /// <param name="context"></param>
        public EvaluationService(MJContext context)
        {
            _context = context;
        }

        #endregion


        #region EvaluationService

        /// <summary>
        /// Get a list of evaluations
        /// </summary>
        /// <param name="strCurrentUser">User to pull evaluations for</param>
        public Task<List<Evaluation>> GetEvaluationAsync(string strCurrentUser)
        {

            List<Evaluation> lstEval  = new List<Evaluation>();

            if (strCurrentUser == "Admin@site.example")
            {
                lstEval = (from evaluation in this._context.Evaluation
                           select evaluation).ToList();

                return Task.FromResult(lstEval);

            }
            else
            {
                lstEval = (from evaluation in this._context.Evaluation
                           where evaluation.StudentId == strCurrentUser
                           select evaluation).ToList();

                return Task.FromResult(lstEval);
            }
        }

        /// <summary>
        /// Save a new evaluation to database
        /// </summary>
        /// <param name="objEval">The evaluation to save</param>
        public Task<Evaluation> CreateEvaluationAsync(Evaluation objEval)
        {

            //Save the new evaluation to the database
            _context.Evaluation.Add(objEval);
            _context.SaveChanges();

            //Return the evaluation that was just saved
            return Task.FromResult(objEval);

        }

        /// <summary>
        /// Update an existing evaluation
        /// </summary>
        /// <param name="objEval">Updated Evaluation</param>
        public Task<bool> UpdateEvaluationAsync(Evaluation objEval)
        {

            //Get the instance of the evaluation in the database
            Evaluation objCurEval = this._context.Evaluation.Where(x => x.EvaluationID == objEval.EvaluationID).FirstOrDefault();

            if (objCurEval != null)
            {

                //Update the database
                objCurEval.QAnswers = objEval.QAnswers;

                _context.SaveChanges();
            }
            else
            {
                return Task.FromResult(false);

            }

            return Task.FromResult(true);
        }

        #endregion

    }
}
