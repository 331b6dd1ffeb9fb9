/*
 * bUnit tests of the three evaluation pages and the review page, each rendered for a user name
 * passed to app.Pages. Answers go in through the pages' own MatBlazor fields and a sprint is
 * picked in the select. What SUBMIT stores is read back from MJContext's Evaluation table through
 * a new scope. The theories run one test body per page type, with that type and its question count
 * passed in as data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Project.Data.Project;
using SPWA.DataAccess.Data.MJDbContext;
using SPWA.DataAccess.Data.Models;
using SPWA.Pages;
using Xunit;

namespace SPWA.Tests
{
    public class EvaluationTests
    {
        /// <summary>
        /// Answers every question through the page's own fields, in page order: a number in each
        /// text field, the last choice in each radio group. Returns the answers given.
        /// </summary>
        private static async Task<List<string>> AnswerAll<TPage>(IRenderedComponent<TPage> page) where TPage : IComponent
        {
            var answers = new List<string>();
            // The count is taken once, and the fields are found again on each pass after the last
            // change has re-rendered the page, so the index assumes their number stays the same.
            var count = page.FindAll(".mat-text-field input, .mat-radio-group").Count;
            for (var i = 0; i < count; i++)
            {
                var field = page.FindAll(".mat-text-field input, .mat-radio-group")[i];
                // The selector matches a whole radio group as one field, so each question adds
                // exactly one answer.
                if (field.ClassList.Contains("mat-radio-group"))
                {
                    // The last option is chosen, and its value attribute is recorded as the
                    // answer.
                    var choice = field.QuerySelectorAll("input").Last();
                    answers.Add(choice.GetAttribute("value"));
                    await choice.ChangeAsync(new ChangeEventArgs { Value = "on" });
                }
                else
                {
                    // Text fields get i mod 9, so the field at i = 10 gets "1"; answers[i] is the
                    // entry just added, since one entry is added per field.
                    answers.Add((i % 9).ToString());
                    await field.ChangeAsync(new ChangeEventArgs { Value = answers[i] });
                }
            }
            return answers;
        }

        private static IElement SubmitButton(IRenderedComponent<IComponent> page) =>
            page.FindAll("button").Single(button => button.TextContent.Trim() == "SUBMIT");

        /// <summary>
        /// Reading through a fresh scope's context means only committed rows are seen.
        /// </summary>
        private static List<Evaluation> Saved(SpwaApp app) =>
            app.Scope().GetRequiredService<MJContext>().Evaluation.ToList();

        [Theory]
        [InlineData(typeof(EvalSE), "SE", 27)]
        [InlineData(typeof(EvalTM), "TM", 37)]
        [InlineData(typeof(EvalPO), "PO", 4)]
        public async Task Submit_saves_the_answers_for_the_chosen_sprint(Type pageType, string evalType, int questions)
        {
            using var app = new SpwaApp();
            using var pages = app.Pages("sam@example.test");
            // The page type is known only at run time, so it is rendered through a render
            // fragment.
            var page = pages.Render(builder => { builder.OpenComponent(0, pageType); builder.CloseComponent(); });
            // Before any answer, "Missing input." appears once more than there are questions, e.g.
            // 28 times on EvalSE; Split gives one more piece than there are occurrences.
            Assert.Equal(questions + 1, page.Markup.Split("Missing input.").Length - 1);

            await page.Find("select").ChangeAsync(new ChangeEventArgs { Value = "2" });
            var answers = await AnswerAll(page);
            await SubmitButton(page).ClickAsync(new());

            var evaluation = Assert.Single(Saved(app));
            Assert.Equal(questions, answers.Count);
            // QAnswers holds the answers comma-joined in page order, and StudentId holds the user
            // name given to Pages.
            Assert.Equal((evalType, 2, string.Join(",", answers), "sam@example.test"),
                (evaluation.EvalType, evaluation.Sprint, evaluation.QAnswers, evaluation.StudentId));
            Assert.DoesNotContain("Missing input.", page.Markup);
        }

        [Theory]
        [InlineData(typeof(EvalSE))]
        [InlineData(typeof(EvalTM))]
        public async Task A_count_that_is_not_a_number_is_flagged_and_disables_submit_as_a_cleared_one_does(Type pageType)
        {
            using var app = new SpwaApp();
            using var pages = app.Pages("sam@example.test");
            var page = pages.Render(builder => { builder.OpenComponent(0, pageType); builder.CloseComponent(); });
            await page.Find("select").ChangeAsync(new ChangeEventArgs { Value = "2" });
            await AnswerAll(page);
            Assert.False(SubmitButton(page).HasAttribute("disabled"));

            // A decimal in the first text field is not accepted as a count: the number error
            // appears and SUBMIT is disabled.
            await page.Find(".mat-text-field input").ChangeAsync(new ChangeEventArgs { Value = "1.5" });
            Assert.Single(page.FindAll("span"), span => span.TextContent.Trim() == "Error. Must input a number.");
            Assert.True(SubmitButton(page).HasAttribute("disabled"));
            await page.Find(".mat-text-field input").ChangeAsync(new ChangeEventArgs { Value = "" });
            Assert.True(SubmitButton(page).HasAttribute("disabled"));
        }

        [Theory]
        [InlineData(typeof(EvalSE))]
        [InlineData(typeof(EvalTM))]
        [InlineData(typeof(EvalPO))]
        public async Task Submit_without_a_sprint_saves_nothing_and_the_page_lives_on(Type pageType)
        {
            using var app = new SpwaApp();
            using var pages = app.Pages("sam@example.test");
            var page = pages.Render(builder => { builder.OpenComponent(0, pageType); builder.CloseComponent(); });
            await AnswerAll(page);
            // Collects exceptions from faulted tasks that nobody awaited, which the click could
            // leave behind.
            var unobserved = new List<Exception>();
            EventHandler<UnobservedTaskExceptionEventArgs> collect = (_, e) => unobserved.Add(e.Exception);
            TaskScheduler.UnobservedTaskException += collect;

            await SubmitButton(page).ClickAsync(new());
            // A faulted task raises UnobservedTaskException only when it is finalized, so a
            // collection and the finalizers are forced before the handler is removed.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            TaskScheduler.UnobservedTaskException -= collect;

            Assert.Empty(Saved(app));
            Assert.Empty(unobserved);
            Assert.Contains("There are unanswered questions.", page.Markup);
            Assert.True(SubmitButton(page).HasAttribute("disabled"));
        }

        [Fact]
        public async Task The_review_shows_each_tab_and_the_projects_menu()
        {
            using var app = new SpwaApp();
            // There is one project, so the project menu should list just its title.
            await app.Scope().GetRequiredService<ProjectService>().CreateProjectAsync(
                new Project.Data.Project.Project { Title = "Robot", Details = "d", OwnerId = "o" });
            using var pages = app.Pages("sam@example.test");
            var page = pages.Render<EvalReview>();

            var rows = new Dictionary<string, int>();
            foreach (var tab in new[] { "Individual", "Teammate", "ProductOwner" })
            {
                // Each tab is opened in turn and the rows of the shown .mat-tab table are counted;
                // the counts match the three pages' question counts.
                await page.FindAll("[role=tab]").Single(button => button.TextContent == tab).ClickAsync(new());
                rows[tab] = page.FindAll(".mat-tab tbody tr").Count;
            }
            // Both menus are opened so that their items render.
            await page.FindAll("button").Single(button => button.TextContent == "Project Name").ClickAsync(new());
            await page.FindAll("button").Single(button => button.TextContent == "Sprint #").ClickAsync(new());

            Assert.Equal(new Dictionary<string, int> { ["Individual"] = 27, ["Teammate"] = 37, ["ProductOwner"] = 4 }, rows);
            // The menus are taken in page order: the first lists project titles, and the second,
            // opened by Sprint #, has six items.
            var menus = page.FindAll(".mat-menu").Select(menu => menu.QuerySelectorAll("li").Select(item => item.TextContent).ToList()).ToList();
            Assert.Equal(new[] { "Robot" }, menus[0]);
            Assert.Equal(6, menus[1].Count);
        }
    }
}
