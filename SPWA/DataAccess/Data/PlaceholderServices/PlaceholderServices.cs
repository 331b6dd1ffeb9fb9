/*
 * Lists, creates and updates Placeholder rows through the MJContext given to the constructor.
 * Queries run synchronously and their results are wrapped in completed Tasks. Each create or
 * update is saved by its own SaveChanges call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SPWA.DataAccess.Data.MJDbContext;
using SPWA.DataAccess.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace SPWA.DataAccess.Data.PlaceholderServices {
    public class PlaceholderServices {
        private readonly MJContext _context;

        public PlaceholderServices(MJContext context)
        {
            _context = context;
        }

        //Function to get All placeholder list
        public Task<List<Placeholder>> GetPlaceholderAsync(string strCurrentUser)
        {
            List<Placeholder> colPlaceholders = new List<Placeholder>();
            colPlaceholders = _context.Placeholder.Select(placeholder => placeholder).ToList();
            return Task.FromResult(colPlaceholders);
        }

        //Function to created new placeholder
        public Task<Placeholder> CreatePlaceholderAsync(Placeholder objPlaceholder)
        {
            // The insert is saved immediately, so the returned placeholder carries any value
            // generated by the store.
            _context.Placeholder.Add(objPlaceholder);
            _context.SaveChanges();
            return Task.FromResult(objPlaceholder);
        }
        public Task<bool> UpdatePlaceholderAsync(Placeholder objPlaceholder)
        {
            // The row is matched on PlaceholderID. Code, text, Value and TermID are copied onto
            // the tracked entity before saving. If there is no match, the method returns false and
            // writes nothing.
            var existingPlaceholder = _context.Placeholder.Where(x => x.PlaceholderID == objPlaceholder.PlaceholderID).FirstOrDefault();
            if(existingPlaceholder != null)
            {
                existingPlaceholder.Code = objPlaceholder.Code;
                existingPlaceholder.text = objPlaceholder.text;
                existingPlaceholder.Value = objPlaceholder.Value;
                existingPlaceholder.TermID = objPlaceholder.TermID;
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
