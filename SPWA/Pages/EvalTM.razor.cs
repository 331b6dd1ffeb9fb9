/*
 * Builds, in code rather than markup, a questionnaire page with a sprint picker, one input per
 * question and a SUBMIT button, and stores the answers as one evaluation of type "TM". Each answer
 * lives in a slot of tmAnswers, written by the ValueChanged callback of its text field or radio
 * group. Every render rechecks all slots and the sprint to decide whether SUBMIT is enabled.
 * Submitting joins the slots with commas and passes them, with the parsed sprint and the signed-in
 * user's name, to the owned EvaluationServices instance, then reloads that user's evaluations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using SPWA.DataAccess.Data;
using SPWA.DataAccess.Data.Models;
using SPWA.DataAccess.Data.EvaluationServices;
using System.Security.Claims;
using System.Text.RegularExpressions;

using MatBlazor;


namespace SPWA.Pages 
{
    /// <summary>
    /// Routable component; OwningComponentBase gives it its own scoped EvaluationServices instance,
    /// reached through Service.
    /// </summary>
    [Route("/evalques_tm")]
    public class EvalTM : OwningComponentBase<EvaluationServices>
    {
        /// <summary>
        /// Holds the comma-joined answers between SubmitAnswers and SaveEval; a new Evaluation
        /// entity is built for each save.
        /// </summary>
        private Evaluation answers = new Evaluation();
        /// <summary>
        /// Reloaded for the current user after each save has completed.
        /// </summary>
        private List<Evaluation> evaluations;

        /// <summary>
        /// One slot per question, in the same order as questions; a slot stays null until answered,
        /// and any null slot keeps SUBMIT disabled. The static array is initialised before this
        /// instance field, so its length is known here.
        /// </summary>
        private string[] tmAnswers = new string[questions.Length];

        /// <summary>
        /// Supplied by a cascading authentication state higher in the tree; awaited in SaveEval to
        /// read the user name.
        /// </summary>
        [CascadingParameter]
        private Task<AuthenticationState> authenticationStateTask { get; set; }

        /// <summary>
        /// Recomputed on every render in BuildRenderTree; the initial true only matters before the
        /// first render.
        /// </summary>
        private bool disabledButton = true;

        /// <summary>
        /// Matches any non-digit character, so IsMatch means the text is not a plain count: "12"
        /// passes, while "12a", "-3" and "1.5" are flagged. An empty string has nothing to match
        /// and passes this test.
        /// </summary>
        readonly Regex numberPattern = new Regex(@"\D");

        readonly string numberFail = "Error. Must input a number.";
        readonly string nullFail = "Missing input.";

        /// <summary>
        /// The order defines answer positions: indices 0-5, 25 and 26 take typed counts, 6-24 take
        /// Yes/No and 27-36 take a 1-5 rating, as chosen in BuildRenderTree.
        /// </summary>
        private static readonly string[] questions =
        {
            "Total hours of working together on the same problem (not including ceremonial meeting times spent together)?",
            "Number of days being in touch with you?",
            "Number of days with more than two hours of overlapping work time with you?",
            "Daily Scrum Meetings - Number of days attending the meeting on time?",
            "Daily Scrum Meetings - Number of days contributing to taking meeting minutes",
            "Daily Scrum Meetings - Number of days catching up with the status of the work by other team members",
            "Sprint Planning Meeting - Attended the meeting on time",
            "Sprint Planning Meeting - Stayed for the whole meeting",
            "Sprint Planning Meeting - Contributed to taking the meeting minutes",
            "Sprint Planning Meeting - Contributed to estimating user stories",
            "Sprint Planning Meeting - Contributing to a fair workload distribution among team members",
            "Backlog Grooming Meeting - Attended the meeting on time",
            "Backlog Grooming Meeting - Stayed for the whole meeting",
            "Backlog Grooming Meeting - Contributed to the discussions and breaking down of the epics",
            "Backlog Grooming Meeting - Contributed to estimating user stories",
            "Backlog Grooming Meeting - Contributed to mapping user stories to future sprints",
            "Sprint Review Meeting - Attended the meeting on time",
            "Sprint Review Meeting - Stayed for the whole meeting",
            "Sprint Review Meeting - Contributed to showing the status of the assigned user stories",
            "Sprint Review Meeting - Contributed to evaluating the status of the assigned user stories",
            "Sprint Review Meeting - Contributed to deciding about the status of the assigned user stories",
            "Sprint Retrospective Meeting - Attended the meeting on time",
            "Sprint Retrospective Meeting - Stayed for the whole meeting",
            "Sprint Retrospective Meeting - Contributed to evaluating the produced product",
            "Sprint Retrospective Meeting - Contributed to evaluating the process",
            "Story Points - Number of points assigned to your teammate",
            "Story Points - Number of points approved by PO for the points assigned to your teammate",
            "Had a clear understanding of what was expected of them?",
            "Maximized the use of her/his individual skill set for the benefit of the team?",
            "Complied with mechanisms to track the progress of the project?",
            "Could be expected to complete assignments in a timely fashion?",
            "Showed respect for the opinions of the other team members?",
            "Showed willingness to negotiate and compromise?",
            "Contributed her/his own ideas and viewpoints?",
            "Did their fair share of the work?",
            "Actively sought and shared information from/with other team members?",
            "Was flexible/adaptable to changing requirements?"
        };

        private static readonly string[] yesNoChoices = { "Yes", "No" };
        private static readonly string[] scaleChoices = { "1", "2", "3", "4", "5" };

        /// <summary>
        /// Renders the sprint picker, then each question with its input and error span, then SUBMIT
        /// and a status banner; the enable check uses the values current at this render.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MatSelect>(0);
            builder.AddAttribute(1, "Label", "Sprint #");
            builder.AddAttribute(2, "Value", sprintTM);
            builder.AddAttribute<string>(3, "ValueChanged", EventCallback.Factory.Create<string>(this, value => sprintTM = value));
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(options =>
            {
                // The blank option lets the picker hold an empty string, which shows no error but
                // does not parse as a sprint.
                options.OpenComponent<MatOption>(5);
                options.AddAttribute(6, "Value", "");
                options.CloseComponent();
                for (var sprint = 1; sprint <= 6; sprint++)
                {
                    var label = "Sprint " + sprint;
                    options.OpenComponent<MatOption>(7);
                    options.AddAttribute(8, "Value", sprint.ToString());
                    options.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, label)));
                    options.CloseComponent();
                }
            }));
            builder.CloseComponent();
            // Shows "Missing input." until a sprint is picked, since sprintTM starts null.
            RenderError(builder, sprintTM, true);

            // Stays true while every typed count holds digits only.
            var countsValid = true;
            for (var i = 0; i < tmAnswers.Length; i++)
            {
                // Copy of the loop variable so each callback captured below writes its own slot;
                // capturing i would see its final value, the array length, when the callback runs.
                var index = i;
                // For example, index 3 gives a text field, index 10 a Yes/No group and index 30 a
                // 1-5 group.
                var numeric = index <= 5 || index == 25 || index == 26;
                // Question 17 is rendered without a surrounding paragraph.
                var wrapped = index != 16;

                builder.AddMarkupContent(20, $"<p>{index + 1}: {questions[index]}</p>\r\n");
                if (wrapped)
                {
                    builder.OpenElement(21, "p");
                }
                if (numeric)
                {
                    RenderTextField(builder, index);
                    // Null passes here because the null count check below already blocks it; "" or
                    // "4x" clear countsValid, while "4" keeps it.
                    countsValid &= tmAnswers[index] != "" && (tmAnswers[index] == null || !numberPattern.IsMatch(tmAnswers[index]));
                }
                else
                {
                    RenderRadioGroup(builder, index, index >= 27 ? scaleChoices : yesNoChoices);
                }
                // Numeric slots can show the digit error; radio slots only ever show the
                // missing-input error.
                RenderError(builder, tmAnswers[index], numeric);
                if (wrapped)
                {
                    builder.CloseElement();
                }
            }

            // SUBMIT needs every slot answered, every count a number and a sprint chosen; the flag
            // is worked out on each render, so clearing an answer disables the button again.
            disabledButton = !(tmAnswers.Count(x => x != null) == tmAnswers.Length && countsValid && Int32.TryParse(sprintTM, out _));

            builder.OpenElement(500, "p");
            builder.OpenComponent<MatButton>(501);
            builder.AddAttribute(502, "Raised", true);
            builder.AddAttribute(503, "Disabled", disabledButton);
            // The returned task is awaited by the event handler, so an exception from saving is
            // not lost.
            builder.AddAttribute<MouseEventArgs>(504, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => SubmitAnswers()));
            builder.AddAttribute(505, "ChildContent", (RenderFragment)(text => text.AddContent(506, "SUBMIT")));
            builder.CloseComponent();
            builder.CloseElement();

            if (disabledButton)
            {
                // Red banner while anything is missing or invalid; the × only hides it in the
                // browser through inline script.
                builder.AddMarkupContent(507, "<div style=\"padding:20px; background-color:#f44336; color:white;\">\r\n        <span style=\"float:left; font-size:32px; font-weight:bold; cursor:pointer; line-height:20px;\" onclick=\"this.parentElement.style.display='none';\">&times;</span>\r\n        <span style=\"margin-left: 15px; \">There are unanswered questions.</span>\r\n    </div>\r\n");
            }
            else
            {
                // Green banner shown once every check above passes.
                builder.AddMarkupContent(508, "<div style=\"padding:20px; background-color:#61c967; color:white;\">\r\n        <span style=\"float:right; font-size:22; font-weight:bold;\" onclick=\"this.parentElement.style.display='none';\">&times;</span>\r\n        <span style=\"margin-left: 15px; \">All of the questions has been answered.</span>\r\n    </div>\r\n");
            }
        }

        /// <summary>
        /// Text input for a count question, bound to the slot at index.
        /// </summary>
        private void RenderTextField(RenderTreeBuilder builder, int index)
        {
            builder.OpenComponent<MatTextField>(100);
            builder.AddAttribute(101, "Required", true);
            builder.AddAttribute(102, "Value", tmAnswers[index]);
            // Writes the raw text, including an empty string; an empty value is then non-null and
            // not flagged, but keeps SUBMIT disabled.
            builder.AddAttribute<string>(103, "ValueChanged", EventCallback.Factory.Create<string>(this, value => tmAnswers[index] = value));
            // MatTextField needs an expression naming the bound value; this one points at the same
            // array slot.
            builder.AddAttribute(104, "ValueExpression", AnswerExpression(index));
            builder.CloseComponent();
        }

        /// <summary>
        /// Radio group whose value is the label of the chosen button, for example "Yes" or "3".
        /// </summary>
        private void RenderRadioGroup(RenderTreeBuilder builder, int index, string[] choices)
        {
            builder.OpenComponent<MatRadioGroup>(200);
            builder.AddAttribute(201, "Value", tmAnswers[index]);
            builder.AddAttribute<string>(202, "ValueChanged", EventCallback.Factory.Create<string>(this, value => tmAnswers[index] = value));
            builder.AddAttribute(203, "ChildContent", (RenderFragment)(buttons =>
            {
                foreach (var choice in choices)
                {
                    buttons.OpenComponent<MatRadioButton>(204);
                    buttons.AddAttribute(205, "Value", choice);
                    buttons.AddAttribute(206, "Label", choice);
                    buttons.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Writes a red span holding at most one message: missing input for null, otherwise the
        /// number error only for numeric fields whose text has a non-digit.
        /// </summary>
        private void RenderError(RenderTreeBuilder builder, string value, bool numeric)
        {
            builder.OpenElement(300, "span");
            builder.AddAttribute(301, "style", "color:red");
            if (value == null)
            {
                builder.AddContent(302, nullFail);
            }
            else if (numeric && numberPattern.IsMatch(value))
            {
                builder.AddContent(303, numberFail);
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Builds () =&gt; this.tmAnswers[index] with the index as a constant, so the expression
        /// reads the one slot for this field.
        /// </summary>
        private Expression<Func<string>> AnswerExpression(int index)
        {
            return Expression.Lambda<Func<string>>(
                Expression.ArrayIndex(
                    Expression.Field(Expression.Constant(this), nameof(tmAnswers)),
                    Expression.Constant(index)));
        }

        /// <summary>
        /// Logs the answers to the console, joins them in question order with commas, for example
        /// "5,3,Yes,...,4", then saves. Answers that pass the checks are digits, Yes/No or 1-5, so
        /// they hold no commas.
        /// </summary>
        private async Task SubmitAnswers() 
        {
            Console.WriteLine("[{0}]", string.Join(", ", tmAnswers));

            answers.QAnswers = String.Join(",", tmAnswers);
            await SaveEval();
        }

        private async Task SaveEval() 
        {
            // Awaits the cascaded task for the current user; the name read below becomes
            // StudentId.
            var user = (await authenticationStateTask).User;

            // An empty or missing sprint selection fails to parse, and the evaluation is not saved;
            // SUBMIT stays disabled until a sprint is chosen.
            if (!Int32.TryParse(sprintTM, out var sprint))
            {
                return;
            }

            // Each press of SUBMIT builds and passes a new entity rather than reusing answers.
            var objNewEval = new Evaluation();
            objNewEval.EvalType = "TM";
            objNewEval.Sprint = sprint;
            objNewEval.QAnswers = answers.QAnswers;
            objNewEval.StudentId = user.Identity.Name;
            await Service.CreateEvaluationAsync(objNewEval);

            // Refreshes the user's list only after the create call has finished.
            evaluations = await Service.GetEvaluationAsync(user.Identity.Name);
        }


        /// <summary>
        /// Null until the picker first changes, then "" for the blank option or "1" through "6".
        /// </summary>
        private string sprintTM;

        [Inject]
        private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
    }
}
