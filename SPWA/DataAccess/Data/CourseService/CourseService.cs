/*
 * Reads, adds and edits Course rows through the MJContext given to the constructor. All work runs
 * synchronously and the result is wrapped in a completed Task. Create and update commit
 * immediately through SaveChanges.
 */
using SPWA.DataAccess.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SPWA.DataAccess.Data.MJDbContext;

namespace SPWA.DataAccess.Data.CourseService
{
    public class CourseService
    {
        private readonly MJContext _context;

        public CourseService(MJContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Returns all Course rows unfiltered; an empty table gives an empty list.
        /// </summary>
        public Task<List<Course>> GetCourseAsync(string strCurrentUser)
        {
            List<Course> myCourse = new List<Course>();

            myCourse = _context.Course.Select(course => course).ToList();

            return Task.FromResult(myCourse);
        }

        /// <summary>
        /// Because CourseID is not database generated, the caller must set it before this call.
        /// </summary>
        public Task<Course> CreateCourseAsync(Course objCourse)
        {
            _context.Course.Add(objCourse);
            _context.SaveChanges();

            return Task.FromResult(objCourse);
        }

        /// <summary>
        /// Looks the course up by CourseID; on a match, CourseName and Active are overwritten and
        /// saved, and true is returned. With no match, false is returned and nothing is saved.
        /// </summary>
        public Task<bool> UpdateCourseAsync(Course objCourse)
        {
            Course existingCourse = _context.Course
                    .Where(x => x.CourseID == objCourse.CourseID)
                    .FirstOrDefault();

            if (existingCourse != null)
            {
                existingCourse.CourseName = objCourse.CourseName;
                existingCourse.CourseID = objCourse.CourseID;
                existingCourse.Active = objCourse.Active;

                _context.SaveChanges();
            }
            else
                return Task.FromResult(false);

            return Task.FromResult(true);
        }
    }
}
