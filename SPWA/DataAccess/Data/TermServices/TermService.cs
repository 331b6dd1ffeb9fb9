/*
 * Lists, creates and updates Term rows through the MJContext passed to the constructor. Work is
 * synchronous and wrapped in completed Tasks. Each create or update commits through its own
 * SaveChanges call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SPWA.DataAccess.Data.MJDbContext;
using SPWA.DataAccess.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace SPWA.DataAccess.Data.TermServices {
    public class TermService {
        private readonly MJContext _context;

        public TermService(MJContext context)
        {
            _context = context;
        }

        //Function to get All term list
        public Task<List<Term>> GetTermAsync(string strCurrentUser)
        {
            List<Term> colTerm = new List<Term>();
            colTerm = _context.Term.Select(term => term).ToList();
            return Task.FromResult(colTerm);
        }

        //Function to create new term
        public Task<Term> CreateTermAsync(Term objTerm)
        {
            // Saving right after Add means a store-generated key is set on the returned term.
            _context.Term.Add(objTerm);
            _context.SaveChanges();
            return Task.FromResult(objTerm);
        }
        public Task<bool> UpdateTermAsync(Term objTerm)
        {
            // The term is matched on TermID, and Name, StudentPerJudge, Location and MapUrl are
            // copied onto it. If no term matches, the method returns false and saves nothing.
            var existingTerm = _context.Term.Where(x => x.TermID == objTerm.TermID).FirstOrDefault();
            if(existingTerm != null)
            {
                existingTerm.Name = objTerm.Name;
                existingTerm.StudentPerJudge = objTerm.StudentPerJudge;
                existingTerm.Location = objTerm.Location;
                existingTerm.MapUrl = objTerm.MapUrl;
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
