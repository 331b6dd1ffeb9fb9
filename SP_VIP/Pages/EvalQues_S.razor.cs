/*
 * Renders a sprint self-evaluation form with a sprint selector, one input per entry of questions
 * and a submit button. BuildRenderTree walks the question list and hands each index to
 * AddTextQuestion or AddYesNoQuestion; both bind their input to the strAnswers slot at that index.
 * The submit click runs validateQs, which counts filled slots plus a sprint number that parses,
 * and stores the result in isValid. The EventCallback then re-renders the page, so the message at
 * the bottom reflects the last submit.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Linq.Expressions;
using MatBlazor;

namespace SP_VIP.Pages
{
    [Route("/evalques_s")]
    public class EvalQues_S : ComponentBase
    {
        private Evaluation answers = new Evaluation();

        /// <summary>
        /// Starts false, so the "unanswered questions" message shows until a submit finds every
        /// answer filled.
        /// </summary>
        private bool isValid;

        /// <summary>
        /// Stays null until a sprint is picked, then holds "" for the blank option or "1" to "6".
        /// </summary>
        private string strSprint;
        /// <summary>
        /// One slot per question, because each question reads and writes the slot at its own
        /// index.
        /// </summary>
        private string[] strAnswers = new string[questions.Length];
        /// <summary>
        /// Receives the sprint number parsed in validateQs.
        /// </summary>
        int valSprint;

        /// <summary>
        /// Holds 27 entries. The index in this array decides the input kind in BuildRenderTree and
        /// the slot used in strAnswers, so inserting or reordering entries shifts both.
        /// </summary>
        private static readonly string[] questions = {
            "Hours worked",
            "Number of days with more than two hours of work",
            "Number of days with more than two hours of overlapping work time with one or more teammates",
            "Daily Scrum Meetings - Number of days attending the meeting on time",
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
            "Story Points - Number of points assigned to you",
            "Story Points - Number of points approved by PO"
        };

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MatSelect>(0);
            builder.AddAttribute(1, "Label", "Sprint #");
            builder.AddAttribute(2, "Value", strSprint);
            builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, value => strSprint = value));
            // The blank option takes sequence numbers 0–1, and the loop reuses 2–4 on every pass.
            // Repeating sequence numbers inside a loop is how Blazor diffs generated siblings.
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(options =>
            {
                options.OpenComponent<MatOption>(0);
                options.AddAttribute(1, "Value", "");
                options.CloseComponent();
                // Offers only sprints 1 through 6. Each option's value is the number as a string,
                // which validateQs later parses.
                for (int sprint = 1; sprint <= 6; sprint++)
                {
                    string label = "Sprint " + sprint;
                    options.OpenComponent<MatOption>(2);
                    options.AddAttribute(3, "Value", sprint.ToString());
                    options.AddAttribute(4, "ChildContent", (RenderFragment)(option => option.AddContent(0, label)));
                    options.CloseComponent();
                }
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\r\n\r\n");

            for (int i = 0; i < questions.Length; i++)
            {
                // The region gives each question its own sequence-number scope. This lets the
                // helper methods restart their numbering at 0 for every question without colliding
                // with this method's numbers.
                builder.OpenRegion(6);
                // Indices 0–5 (hours, days and Daily Scrum counts) and 25–26 (story points) take
                // free text. Indices 6–24, the meeting questions, get Yes/No radios.
                if (i < 6 || i > 24)
                    AddTextQuestion(builder, i);
                else
                    AddYesNoQuestion(builder, i);
                builder.CloseRegion();
            }

            builder.AddMarkupContent(7, "\r\n    ");
            builder.OpenElement(8, "p");
            builder.OpenComponent<MatButton>(9);
            builder.AddAttribute(10, "Raised", true);
            builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => validateQs()));
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(button => button.AddContent(0, "SUBMIT")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(13, "\r\n");

            // isValid is only changed by validateQs, so this message reflects the last submit, not
            // the current answers.
            if (isValid)
                builder.AddMarkupContent(14, "<p>All of the questions has been answered.</p>\r\n");
            else
                builder.AddMarkupContent(15, "<p>There are unanswered questions.</p>\r\n");
        }

        private void AddTextQuestion(RenderTreeBuilder builder, int index)
        {
            builder.AddMarkupContent(0, "<p>" + (index + 1) + ": " + questions[index] + "</p>\r\n    ");
            builder.OpenElement(1, "p");
            builder.OpenComponent<MatTextField>(2);
            builder.AddAttribute(3, "Required", true);
            builder.AddAttribute(4, "Value", strAnswers[index]);
            // The lambda captures the index parameter, so each text field writes back only to its
            // own slot.
            builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<string>(this, value => strAnswers[index] = value));
            // Builds the expression this.strAnswers[index] so the text field can identify which
            // value it is bound to.
            builder.AddAttribute(6, "ValueExpression", Expression.Lambda<Func<string>>(
                Expression.ArrayIndex(Expression.Field(Expression.Constant(this), nameof(strAnswers)), Expression.Constant(index))));
            builder.CloseComponent();
            builder.AddContent(7, " ");
            // Echoes the current answer next to the field.
            builder.AddContent(8, strAnswers[index]);
            builder.CloseElement();
            builder.AddMarkupContent(9, "\r\n");
        }

        private void AddYesNoQuestion(RenderTreeBuilder builder, int index)
        {
            builder.AddMarkupContent(0, "<p>" + (index + 1) + ": " + questions[index] + "</p>\r\n        ");
            builder.OpenComponent<MatRadioGroup>(1);
            builder.AddAttribute(2, "Value", strAnswers[index]);
            builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, value => strAnswers[index] = value));
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(buttons =>
            {
                AddRadioButton(buttons, 0, "Yes");
                // Starts at 3 because AddRadioButton uses sequence, sequence+1 and sequence+2. Yes
                // takes 0–2 and No takes 3–5.
                AddRadioButton(buttons, 3, "No");
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\r\n        Chosen: ");
            builder.AddContent(6, strAnswers[index]);
            builder.AddMarkupContent(7, "\r\n");
        }

        /// <summary>
        /// The chosen label string is also the stored value, so a yes/no slot ends up holding "Yes"
        /// or "No".
        /// </summary>
        private static void AddRadioButton(RenderTreeBuilder builder, int sequence, string choice)
        {
            builder.OpenComponent<MatRadioButton>(sequence);
            builder.AddAttribute(sequence + 1, "Value", choice);
            builder.AddAttribute(sequence + 2, "Label", choice);
            builder.CloseComponent();
        }

        /// <summary>
        /// Marks the form valid only when every answer slot and the sprint are filled. For example,
        /// 27 non-empty answers plus sprint "3" give 28, which equals 27 + 1.
        /// </summary>
        private void validateQs(){
           int validCount = 0;

           foreach (string item in strAnswers) {
               // Only null and "" count as unanswered, so an answer of just spaces still counts.
               if (item != null && item != "")
                   validCount++;
           }

           // The blank sprint option "" and a null strSprint both fail to parse, so no sprint
           // point is added. For instance, 27 answers with no sprint give 27, which fails the
           // check.
           if (Int32.TryParse(strSprint, out valSprint))
               validCount++;

           Console.WriteLine("validCount: {0}", validCount);

           // The target is every entry of strAnswers plus one for a sprint number that parses.
           if (validCount == strAnswers.Length + 1)
               isValid = true;
           else
               isValid = false;

           // Writes every answer, comma-separated, to console output; null slots appear as empty
           // entries.
           Console.WriteLine("[{0}]", string.Join(", ", strAnswers));
        }

    }
}
