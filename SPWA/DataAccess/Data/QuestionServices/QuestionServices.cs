/*
 * Lists, creates and updates Question rows through the MJContext passed in the constructor. Each
 * method runs synchronously and wraps its result in a completed Task. Create and update commit at
 * once through SaveChanges.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SPWA.DataAccess.Data.MJDbContext;
using SPWA.DataAccess.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace SPWA.DataAccess.Data.QuestionServices {
    public class QuestionServices {
        private readonly MJContext _context;

        public QuestionServices(MJContext context)
        {
            _context = context;
        }

        //Function to get All question list
        public Task<List<Question>> GetQuestionAsync(string strCurrentUser)
        {
            List<Question> colQuestion = new List<Question>();
            colQuestion = _context.Question.Select(question => question).ToList();
            return Task.FromResult(colQuestion);
        }

        //Function to created new question
        public Task<Question> CreateQuestionAsync(Question objQuestion)
        {
            // SaveChanges runs before the return, so any key the store generates is set on the
            // returned question.
            _context.Question.Add(objQuestion);
            _context.SaveChanges();
            return Task.FromResult(objQuestion);
        }
        public Task<bool> UpdateQuestionAsync(Question objQuestion)
        {
            // Updates by QuestionID, copying value, text, Default and display onto the tracked
            // row. If nothing matches, the method returns false and saves nothing.
            var existingQuestion = _context.Question.Where(x => x.QuestionID == objQuestion.QuestionID).FirstOrDefault(); 
            if(existingQuestion != null)
            {
                existingQuestion.value = objQuestion.value;
                existingQuestion.text = objQuestion.text;
                existingQuestion.Default = objQuestion.Default;
                existingQuestion.display = objQuestion.display;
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
