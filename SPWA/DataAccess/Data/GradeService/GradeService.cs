/*
 * Lists, creates and updates Grade rows through the MJContext passed to the constructor. Work runs
 * synchronously and results come back in completed Tasks. Each create or update saves at once.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SPWA.DataAccess.Data.MJDbContext;
using SPWA.DataAccess.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace SPWA.DataAccess.Data.GradeService {
    public class GradeService {
        private readonly MJContext _context;

        public GradeService(MJContext context)
        {
            _context = context;
        }

         //Function to get All grade list
        public Task<List<Grade>> GetGradeAsync(string strCurrentUser)
        {
            List<Grade> colGrade = new List<Grade>();
            colGrade = _context.Grade.Select(grade => grade).ToList();
            return Task.FromResult(colGrade);
        }

        //Function to created new grade
        public Task<Grade> CreateGradeAsync(Grade objGrade)
        {
            // Add is followed at once by SaveChanges, so any store-generated key is set on the
            // returned grade.
            _context.Grade.Add(objGrade);
            _context.SaveChanges();
            return Task.FromResult(objGrade);
        }
        /// <summary>
        /// Finds the grade by GradeID and copies value, Comment, State, StudentID, JudgeID and
        /// QuestionID onto the tracked row. If no row matches, it returns false and saves nothing.
        /// </summary>
        public Task<bool> UpdateGradeAsync(Grade objGrade)
        {
            var existingGrade = _context.Grade.Where(x => x.GradeID == objGrade.GradeID).FirstOrDefault();
            if(existingGrade != null)
            {
                existingGrade.value = objGrade.value;
                existingGrade.Comment = objGrade.Comment;
                existingGrade.State = objGrade.State;
                existingGrade.StudentID = objGrade.StudentID;
                existingGrade.JudgeID = objGrade.JudgeID;
                existingGrade.QuestionID = objGrade.QuestionID;
                _context.SaveChanges();
            }
            else
            {
                return Task.FromResult(false);
            }
            return Task.FromResult(true);
        }
    }
}
