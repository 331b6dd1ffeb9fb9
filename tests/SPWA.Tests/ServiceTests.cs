/*
 * Tests the data services against a new SQLite database for each test, since xUnit builds a new
 * ServiceTests, and with it a new SpwaApp, per test. Check runs the same sequence for each
 * service: create a row, update it from a new object that carries only the stored key, expect
 * false when updating a key no row has, then list for one user and require exactly one row whose
 * compared fields match the edit. Term, Question and Template create rows first, so tests can fill
 * id fields that point at them. Each step resolves its service again from a new scope.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Project.Data.Project;
using SPWA.DataAccess.Data.CourseQuestionServices;
using SPWA.DataAccess.Data.CourseService;
using SPWA.DataAccess.Data.EmailService;
using SPWA.DataAccess.Data.EvaluationServices;
using SPWA.DataAccess.Data.GradeService;
using SPWA.DataAccess.Data.MJDbContext;
using SPWA.DataAccess.Data.Models;
using SPWA.DataAccess.Data.PlaceholderServices;
using SPWA.DataAccess.Data.QuestionServices;
using SPWA.DataAccess.Data.TemplateServices;
using SPWA.DataAccess.Data.TermServices;
using Xunit;

namespace SPWA.Tests
{
    /// <summary>
    /// Each data service over the schema the program creates at start: create, update from a
    /// detached copy, update of a missing id, then list through a fresh scope.
    /// </summary>
    public class ServiceTests : IDisposable
    {
        /// <summary>
        /// The initializer runs once per test instance, so each test starts the program on its own
        /// database file, and Dispose stops the program and deletes that file.
        /// </summary>
        private readonly SpwaApp app = new SpwaApp();

        public void Dispose() => app.Dispose();

        /// <summary>
        /// Opens a new scope on every call, so the create, update and list steps in Check each get
        /// the service from a separate scope instead of sharing one instance.
        /// </summary>
        private T Service<T>() => app.Scope().GetRequiredService<T>();

        /// <summary>
        /// list receives the user to list for, and missing is a row whose key matches nothing
        /// stored. field picks the columns to compare, usually as a tuple, so one Assert.Equal
        /// checks all of them by value.
        /// </summary>
        private async Task Check<TService, TRow>(
            Func<TService, string, Task<List<TRow>>> list, Func<TService, TRow, Task<TRow>> create, Func<TService, TRow, Task<bool>> update,
            TRow row, Func<TRow, TRow> edited, TRow missing, Func<TRow, object> field)
        {
            // created carries the key the database assigned, which edited copies into a new
            // object.
            var created = await create(Service<TService>(), row);
            var edit = edited(created);

            // The edit is a different object from the one create returned, so the update has to
            // find the stored row by its key.
            Assert.True(await update(Service<TService>(), edit));
            // An update whose key matches no row must return false rather than throw.
            Assert.False(await update(Service<TService>(), missing));
            // Assert.Single fails on zero rows or on several, so this also proves the update
            // changed the created row instead of adding a second one.
            var stored = Assert.Single(await list(Service<TService>(), "sam@example.test"));
            // For example, in the Term test the edit's tuple (Spring, 4, L, M) must equal the
            // tuple read back from the listed row.
            Assert.Equal(field(edit), field(stored));
        }

        /// <summary>
        /// Creates a term and returns its generated key for tests whose rows refer to a term; the
        /// next two helpers do the same for a question and a template.
        /// </summary>
        private async Task<int> Term() => (await Service<TermService>().CreateTermAsync(new Term { Name = "Fall" })).TermID;
        private async Task<int> Question() => (await Service<QuestionServices>().CreateQuestionAsync(new Question { text = "Q" })).QuestionID;
        private async Task<int> Template() => (await Service<TemplateServices>().CreateTemplateAsync(new Template { Name = "T" })).TemplateID;

        [Fact]
        public Task ProjectService_lists_creates_and_updates() => Check<ProjectService, Project.Data.Project.Project>(
            (s, user) => s.GetProjectAsync(user), (s, r) => s.CreateProjectAsync(r), (s, r) => s.UpdateProjectAsync(r),
            new Project.Data.Project.Project { Title = "A", Details = "d", OwnerId = "o" },
            r => new Project.Data.Project.Project { Id = r.Id, Title = "B", Details = "e", MaxStudents = 2, isLock = true, UserLockID = "u" },
            new Project.Data.Project.Project { Id = 999 }, r => (r.Title, r.Details, r.MaxStudents, r.isLock, r.UserLockID));

        [Fact]
        public Task EvaluationServices_lists_creates_and_updates() => Check<EvaluationServices, Evaluation>(
            (s, user) => s.GetEvaluationAsync(user), (s, r) => s.CreateEvaluationAsync(r), (s, r) => s.UpdateEvaluationAsync(r),
            new Evaluation { EvalType = "SE", Sprint = 1, QAnswers = "1", StudentId = "a" },
            r => new Evaluation { EvaluationID = r.EvaluationID, EvalType = "TM", Sprint = 2, QAnswers = "2", StudentId = "b" },
            new Evaluation { EvaluationID = 999 }, r => (r.EvalType, r.Sprint, r.QAnswers, r.StudentId));

        [Fact]
        public async Task EvaluationService_lists_the_users_own_and_creates_and_updates_the_answers()
        {
            // Another student's evaluation is stored before Check runs, so the Assert.Single on
            // sam's list passes only if the list holds that user's rows alone.
            await Service<EvaluationService>().CreateEvaluationAsync(new Evaluation { EvalType = "PO", Sprint = 1, QAnswers = "5,5", StudentId = "kim@example.test" });
            // The edit sets only the key and QAnswers, and only QAnswers is compared, so this
            // checks that the answers change from "1,2" to "3,4" and nothing about the other
            // fields.
            await Check<EvaluationService, Evaluation>(
                (s, user) => s.GetEvaluationAsync(user), (s, r) => s.CreateEvaluationAsync(r), (s, r) => s.UpdateEvaluationAsync(r),
                new Evaluation { EvalType = "PO", Sprint = 1, QAnswers = "1,2", StudentId = "sam@example.test" },
                r => new Evaluation { EvaluationID = r.EvaluationID, QAnswers = "3,4" },
                new Evaluation { EvaluationID = 999 }, r => r.QAnswers);
        }

        /// <summary>
        /// Course uses a string key that the test supplies, so the row that must not be found uses
        /// the key "none" instead of 999.
        /// </summary>
        [Fact]
        public Task CourseService_lists_creates_and_updates() => Check<CourseService, Course>(
            (s, user) => s.GetCourseAsync(user), (s, r) => s.CreateCourseAsync(r), (s, r) => s.UpdateCourseAsync(r),
            new Course { CourseID = "CIS4911", CourseName = "Senior Project", Active = 1 },
            r => new Course { CourseID = r.CourseID, CourseName = "Capstone", Active = 0 },
            new Course { CourseID = "none" }, r => (r.CourseName, r.Active));

        [Fact]
        public async Task CourseQuestionServices_lists_creates_and_updates()
        {
            var question = await Question();
            // Both courses are created first, so the edit can move the course question from
            // CIS4910 to CIS4911, a course that already exists.
            foreach (var course in new[] { "CIS4910", "CIS4911" })
            {
                await Service<CourseService>().CreateCourseAsync(new Course { CourseID = course, CourseName = course });
            }
            await Check<CourseQuestionServices, CourseQuestions>(
                (s, user) => s.GetCourseQuestionAsync(user), (s, r) => s.CreateCourseQuestionsAsync(r), (s, r) => s.UpdateCourseQuestionsAsync(r),
                new CourseQuestions { Display = 1, Value = 1, CourseID = "CIS4910", QuestionID = question },
                r => new CourseQuestions { CourseQuestionsID = r.CourseQuestionsID, Display = 2, Value = 5, CourseID = "CIS4911", QuestionID = question },
                new CourseQuestions { CourseQuestionsID = 999 }, r => (r.Display, r.Value, r.CourseID));
        }

        [Fact]
        public async Task EmailService_lists_creates_and_updates()
        {
            // The two awaits in the tuple run in order, first the term and then the template.
            var (term, template) = (await Term(), await Template());
            await Check<EmailService, Email>(
                (s, user) => s.GetEmailAsync(user), (s, r) => s.CreateEmailAsync(r), (s, r) => s.UpdateEmailAsync(r),
                new Email { Address = "a@example.test", TermID = term, TemplateID = template },
                r => new Email { EmailID = r.EmailID, Address = "b@example.test", TermID = term, TemplateID = template, UserId = 4 },
                new Email { EmailID = 999 }, r => (r.Address, r.UserId));
        }

        [Fact]
        public async Task GradeService_lists_creates_and_updates()
        {
            var (term, question) = (await Term(), await Question());
            await Check<GradeService, Grade>(
                (s, user) => s.GetGradeAsync(user), (s, r) => s.CreateGradeAsync(r), (s, r) => s.UpdateGradeAsync(r),
                new Grade { value = 1, TermID = term, QuestionID = question },
                r => new Grade { GradeID = r.GradeID, value = 5, Comment = "good", State = 1, StudentID = 2, JudgeID = 3, QuestionID = question },
                new Grade { GradeID = 999 }, r => (r.value, r.Comment, r.State, r.StudentID, r.JudgeID));
        }

        [Fact]
        public async Task PlaceholderServices_lists_creates_and_updates()
        {
            // The placeholder rows point at this term, both in the created row and in the edit.
            var term = await Term();
            await Check<PlaceholderServices, Placeholder>(
                (s, user) => s.GetPlaceholderAsync(user), (s, r) => s.CreatePlaceholderAsync(r), (s, r) => s.UpdatePlaceholderAsync(r),
                new Placeholder { Code = "A", text = "a", Value = "1", TermID = term },
                r => new Placeholder { PlaceholderID = r.PlaceholderID, Code = "B", text = "b", Value = "2", TermID = term },
                new Placeholder { PlaceholderID = 999 }, r => (r.Code, r.text, r.Value));
        }

        /// <summary>
        /// Questions and templates refer to no other rows, so these tests call Check directly with
        /// no setup.
        /// </summary>
        [Fact]
        public Task QuestionServices_lists_creates_and_updates() => Check<QuestionServices, Question>(
            (s, user) => s.GetQuestionAsync(user), (s, r) => s.CreateQuestionAsync(r), (s, r) => s.UpdateQuestionAsync(r),
            new Question { text = "Q", value = 1 },
            r => new Question { QuestionID = r.QuestionID, text = "R", value = 2, Default = 3, display = 1 },
            new Question { QuestionID = 999 }, r => (r.text, r.value, r.Default, r.display));

        [Fact]
        public Task TemplateServices_lists_creates_and_updates() => Check<TemplateServices, Template>(
            (s, user) => s.GetTemplateAsync(user), (s, r) => s.CreateTemplateAsync(r), (s, r) => s.UpdateTemplateAsync(r),
            new Template { Name = "T", Subject = "S", Body = "B" },
            r => new Template { TemplateID = r.TemplateID, Name = "U", Subject = "V", Body = "W" },
            new Template { TemplateID = 999 }, r => (r.Name, r.Subject, r.Body));

        [Fact]
        public Task TermService_lists_creates_and_updates() => Check<TermService, Term>(
            (s, user) => s.GetTermAsync(user), (s, r) => s.CreateTermAsync(r), (s, r) => s.UpdateTermAsync(r),
            new Term { Name = "Fall", StudentPerJudge = 3 },
            r => new Term { TermID = r.TermID, Name = "Spring", StudentPerJudge = 4, Location = "L", MapUrl = "M" },
            new Term { TermID = 999 }, r => (r.Name, r.StudentPerJudge, r.Location, r.MapUrl));
    }
}
