/*
 * Reads, adds and edits CourseQuestions rows through the MJContext given to the constructor. Each
 * method does its database work synchronously and returns an already completed Task, so awaiting
 * it adds no asynchrony. Create and update each end in their own SaveChanges call, so every
 * successful call commits right away rather than batching with later work on the same context.
 */
using SPWA.DataAccess.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SPWA.DataAccess.Data.MJDbContext;

namespace SPWA.DataAccess.Data.CourseQuestionServices
{
    public class CourseQuestionServices
    {
        private readonly MJContext _context;

        public CourseQuestionServices(MJContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Returns every CourseQuestions row with no filter applied; an empty table yields an empty
        /// list, not null.
        /// </summary>
        public Task<List<CourseQuestions>> GetCourseQuestionAsync(string strCurrentUser)
        {
            List<CourseQuestions> myCourseQuestions = new List<CourseQuestions>();

            myCourseQuestions = _context.CourseQuestions.Select(courseQuestions => courseQuestions).ToList();

            return Task.FromResult(myCourseQuestions);
        }

        /// <summary>
        /// Adds and saves in one step, then returns the same instance, which carries any key value
        /// the database generated during the save.
        /// </summary>
        public Task<CourseQuestions> CreateCourseQuestionsAsync(CourseQuestions objCourseQuestions)
        {
            _context.CourseQuestions.Add(objCourseQuestions);
            _context.SaveChanges();

            return Task.FromResult(objCourseQuestions);
        }

        /// <summary>
        /// Finds the row by CourseQuestionsID, copies Display, Value, CourseID and QuestionID onto
        /// the instance the query returned, and saves it; false means no row had that ID and
        /// nothing was written.
        /// </summary>
        public Task<bool> UpdateCourseQuestionsAsync(CourseQuestions objCourseQuestions)
        {
            CourseQuestions existingCourseQuestions = _context.CourseQuestions
                    .Where(x => x.CourseQuestionsID == objCourseQuestions.CourseQuestionsID)
                    .FirstOrDefault();

            if (existingCourseQuestions != null)
            {
                existingCourseQuestions.Display = objCourseQuestions.Display;
                existingCourseQuestions.Value = objCourseQuestions.Value;
                existingCourseQuestions.CourseID = objCourseQuestions.CourseID;
                existingCourseQuestions.QuestionID = objCourseQuestions.QuestionID;

                _context.SaveChanges();
            }
            else
                return Task.FromResult(false);

            return Task.FromResult(true);
        }
    }
}
