/*
 * Reads, adds and edits Evaluation rows through the MJContext given to the constructor. Work is
 * done synchronously and returned as a completed Task. Both writes commit through their own
 * SaveChanges call.
 */
using SPWA.DataAccess.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SPWA.DataAccess.Data.MJDbContext;

namespace SPWA.DataAccess.Data.EvaluationServices
{
    public class EvaluationServices
    {
        private readonly MJContext _context;

        public EvaluationServices(MJContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Returns all Evaluation rows with no filter; an empty table gives an empty list rather
        /// than null.
        /// </summary>
        public Task<List<Evaluation>> GetEvaluationAsync(string strCurrentUser)
        {
            List<Evaluation> myEvaluation = new List<Evaluation>();

            myEvaluation = _context.Evaluation.Select(evaluation => evaluation).ToList();

            return Task.FromResult(myEvaluation);
        }

        /// <summary>
        /// Adds and saves in one call, then returns the same instance with any database-generated
        /// EvaluationID filled in.
        /// </summary>
        public Task<Evaluation> CreateEvaluationAsync(Evaluation objEvaluation)
        {
            _context.Evaluation.Add(objEvaluation);
            _context.SaveChanges();

            return Task.FromResult(objEvaluation);
        }

        /// <summary>
        /// Finds the evaluation by EvaluationID and replaces EvalType, Sprint, StudentId and the
        /// whole QAnswers string before saving. Returns false, writing nothing, when no row
        /// matches.
        /// </summary>
        public Task<bool> UpdateEvaluationAsync(Evaluation objEvaluation)
        {
            Evaluation existingEvaluation = _context.Evaluation
                    .Where(x => x.EvaluationID == objEvaluation.EvaluationID)
                    .FirstOrDefault();

            if (existingEvaluation != null)
            {
                existingEvaluation.EvalType = objEvaluation.EvalType;
                existingEvaluation.Sprint = objEvaluation.Sprint;
                existingEvaluation.StudentId = objEvaluation.StudentId;
                existingEvaluation.QAnswers = objEvaluation.QAnswers;

                _context.SaveChanges();
            }
            else
                return Task.FromResult(false);

            return Task.FromResult(true);
        }
    }
}
