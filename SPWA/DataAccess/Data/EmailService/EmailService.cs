/*
 * Reads, adds and edits Email rows through the MJContext given to the constructor. Each method
 * completes its database work before returning a finished Task. Create and update commit at once
 * via SaveChanges.
 */
using Microsoft.EntityFrameworkCore;
using SPWA.DataAccess.Data.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SPWA.DataAccess.Data.MJDbContext;

namespace SPWA.DataAccess.Data.EmailService
{
    public class EmailService
    {
        private readonly MJContext _context;

        public EmailService(MJContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Returns every Email row with no filtering; an empty table yields an empty list.
        /// </summary>
        public Task<List<Email>> GetEmailAsync(string strCurrentUser)
        {
            List<Email> myEmail = new List<Email>();

            myEmail = _context.Email.Select(email => email).ToList();

            return Task.FromResult(myEmail);
        }

        public Task<Email> CreateEmailAsync(Email objEmail)
        {
            _context.Email.Add(objEmail);
            _context.SaveChanges();

            return Task.FromResult(objEmail);
        }

        /// <summary>
        /// Matches on EmailID and overwrites Address, TermID, UserId and TemplateID before saving;
        /// returns false, with no write, when no row has that ID.
        /// </summary>
        public Task<bool> UpdateEmailAsync(Email objEmail)
        {
            Email existingEmail = _context.Email
                    .Where(x => x.EmailID == objEmail.EmailID)
                    .FirstOrDefault();

            if (existingEmail != null)
            {
                existingEmail.Address = objEmail.Address;
                existingEmail.TermID = objEmail.TermID;
                existingEmail.UserId = objEmail.UserId;
                existingEmail.TemplateID = objEmail.TemplateID;

                _context.SaveChanges();
            }
            else
                return Task.FromResult(false);

            return Task.FromResult(true);
        }
    }
}
