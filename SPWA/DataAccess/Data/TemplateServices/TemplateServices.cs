/*
 * Lists, creates and updates Template rows through the MJContext given to the constructor. Calls
 * run synchronously with results wrapped in completed Tasks. Each create or update saves at once.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SPWA.DataAccess.Data.MJDbContext;
using SPWA.DataAccess.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace SPWA.DataAccess.Data.TemplateServices {
    public class TemplateServices {
        private readonly MJContext _context;

        public TemplateServices(MJContext context)
        {
            _context = context;
        }

        //Function to get All template list
        public Task<List<Template>> GetTemplateAsync(string strCurrentUser)
        {
            List<Template> colTemplate = new List<Template>();
            colTemplate = _context.Template.Select(template => template).ToList();
            return Task.FromResult(colTemplate);
        }

        //Function to created new template
        public Task<Template> CreateTemplateAsync(Template objTemplate)
        {
            // The new template is inserted and saved in one call, so a store-generated key is
            // already set when it is returned.
            _context.Template.Add(objTemplate);
            _context.SaveChanges();
            return Task.FromResult(objTemplate);
        }
        public Task<bool> UpdateTemplateAsync(Template objTemplate)
        {
            // The template is looked up by TemplateID, and only Name, Subject and Body are copied.
            // A missing id returns false with nothing saved.
            var existingTemplate = _context.Template.Where(x => x.TemplateID == objTemplate.TemplateID).FirstOrDefault();
            if(existingTemplate != null)
            {
                existingTemplate.Name = objTemplate.Name;
                existingTemplate.Subject = objTemplate.Subject;
                existingTemplate.Body = objTemplate.Body;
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
