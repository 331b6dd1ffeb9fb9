/*
 * Renders a Blazor page that collects one teammate evaluation: a sprint selector, 37 numbered
 * questions and a submit button, all built by hand in BuildRenderTree. Every input writes straight
 * into tmAnswers or strSprint through its ValueChanged callback, so the fields are the only state
 * shared between rendering and checking. Clicking SUBMIT runs validateQs, which sets isValid. The
 * component then re-renders and shows which of the two status lines applies.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using SP_VIP.Data;
using MatBlazor;

namespace SP_VIP.Pages
{
  [Route("/evalques_tm")]
  public class EvalQues_TM : ComponentBase
  {
    private Evaluation answers = new Evaluation();
    /// <summary>
    /// Starts false, so the "unanswered questions" message shows on the first render, before any
    /// submit.
    /// </summary>
    private bool isValid;
    private string strSprint;
    /// <summary>
    /// Holds one answer per entry in questions, indexed the same way; null until the user
    /// answers, and both null and "" count as unanswered in validateQs.
    /// </summary>
    private string[] tmAnswers = new string[questions.Length];
    /// <summary>
    /// Written only as the out target of int.TryParse in validateQs, holding the parsed sprint
    /// number or 0 when parsing fails.
    /// </summary>
    private int valSprint;

    /// <summary>
    /// The position of each entry decides its input type in BuildRenderTree, so adding or
    /// reordering questions also changes which index ranges get text, Yes/No or 1 to 5 inputs.
    /// </summary>
    private static readonly string[] questions =
    {
      "1: Total hours of working together on the same problem (not including ceremonial meeting times spent together)?",
      "2: Number of days being in touch with you?",
      "3: Number of days with more than two hours of overlapping work time with you?",
      "4: Daily Scrum Meetings - Number of days attending the meeting on time?",
      "5: Daily Scrum Meetings - Number of days contributing to taking meeting minutes",
      "6: Daily Scrum Meetings - Number of days catching up with the status of the work by other team members",
      "7: Sprint Planning Meeting - Attended the meeting on time",
      "8: Sprint Planning Meeting - Stayed for the whole meeting",
      "9: Sprint Planning Meeting - Contributed to taking the meeting minutes",
      "10: Sprint Planning Meeting - Contributed to estimating user stories",
      "11: Sprint Planning Meeting - Contributing to a fair workload distribution among team members",
      "12: Backlog Grooming Meeting - Attended the meeting on time",
      "13: Backlog Grooming Meeting - Stayed for the whole meeting",
      "14: Backlog Grooming Meeting - Contributed to the discussions and breaking down of the epics",
      "15: Backlog Grooming Meeting - Contributed to estimating user stories",
      "16: Backlog Grooming Meeting - Contributed to mapping user stories to future sprints",
      "17: Sprint Review Meeting - Attended the meeting on time",
      "18: Sprint Review Meeting - Stayed for the whole meeting",
      "19: Sprint Review Meeting - Contributed to showing the status of the assigned user stories",
      "20: Sprint Review Meeting - Contributed to evaluating the status of the assigned user stories",
      "21: Sprint Review Meeting - Contributed to deciding about the status of the assigned user stories",
      "22: Sprint Retrospective Meeting - Attended the meeting on time",
      "23: Sprint Retrospective Meeting - Stayed for the whole meeting",
      "24: Sprint Retrospective Meeting - Contributed to evaluating the produced product",
      "25: Sprint Retrospective Meeting - Contributed to evaluating the process",
      "26: Story Points - Number of points assigned to your teammate",
      "27: Story Points - Number of points approved by PO for the points assigned to your teammate",
      "28: Had a clear understanding of what was expected of them?",
      "29: Maximized the use of her/his individual skill set for the benefit of the team?",
      "30: Complied with mechanisms to track the progress of the project?",
      "31: Could be expected to complete assignments in a timely fashion?",
      "32: Showed respect for the opinions of the other team members?",
      "33: Showed willingness to negotiate and compromise?",
      "34: Contributed her/his own ideas and viewpoints?",
      "35: Did their fair share of the work?",
      "36: Actively sought and shared information from/with other team members?",
      "37: Was flexible/adaptable to changing requirements?"
    };

    private static readonly string[] yesNoOptions = { "Yes", "No" };
    private static readonly string[] scaleOptions = { "1", "2", "3", "4", "5" };

    /// <summary>
    /// Sequence numbers must stay the same across renders for Blazor's diffing to match frames,
    /// which is why they are literal constants and not counters.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      // Sprint selection
      builder.OpenComponent<MatSelect>(0);
      builder.AddAttribute(1, "Label", "Sprint #");
      builder.AddAttribute(2, "Value", strSprint);
      builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { strSprint = value; }));
      builder.AddAttribute(4, "ChildContent", (RenderFragment)(selectBuilder =>
      {
        selectBuilder.OpenComponent<MatOption>(5);
        // The blank option holds "", which int.TryParse rejects, so leaving it selected keeps the
        // form invalid.
        selectBuilder.AddAttribute(6, "Value", "");
        selectBuilder.CloseComponent();

        for (int sprint = 1; sprint <= 6; sprint++)
        {
          // The loop variable of a for statement is one variable shared by all iterations, and the
          // ChildContent lambda runs later, so without this per-iteration copy every option label
          // would read the final value, "Sprint 7".
          string sprintText = sprint.ToString();
          selectBuilder.OpenComponent<MatOption>(7);
          selectBuilder.AddAttribute(8, "Value", sprintText);
          selectBuilder.AddAttribute(9, "ChildContent", (RenderFragment)(optionBuilder =>
          {
            optionBuilder.AddContent(10, "Sprint " + sprintText);
          }));
          selectBuilder.CloseComponent();
        }
      }));
      builder.CloseComponent();
      builder.AddMarkupContent(11, "\r\n\r\n");

      // Questions
      for (int i = 0; i < questions.Length; i++)
      {
        // The region gives each question its own sequence-number scope, so the constants reused on
        // every pass and inside the helper methods don't clash between iterations or with the
        // numbers outside the loop.
        builder.OpenRegion(20);
        builder.AddMarkupContent(0, "<p>" + questions[i] + "</p>\r\n  ");

        // Indexes 0 to 5, 25 and 26 (questions 1 to 6, 26 and 27) take free text, 6 to 24 take
        // Yes/No, and the rest (27 to 36) take a 1 to 5 rating. For example, i = 25 matches the
        // first test, so "26: Story Points" gets a text field.
        if (i < 6 || i == 25 || i == 26)
          RenderNumberQuestion(builder, i);
        else if (i < 25)
          RenderYesNoQuestion(builder, i);
        else
          RenderScaleQuestion(builder, i);

        builder.AddMarkupContent(1, "\r\n");
        builder.CloseRegion();
      }

      // Submit button
      builder.OpenElement(30, "p");
      builder.OpenComponent<MatButton>(31);
      builder.AddAttribute(32, "Raised", true);
      // The callback is created with this as receiver, so after validateQs returns the component
      // re-renders and the status line below reflects the new isValid.
      builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => validateQs()));
      builder.AddAttribute(34, "ChildContent", (RenderFragment)(buttonBuilder =>
      {
        buttonBuilder.AddContent(35, "SUBMIT");
      }));
      builder.CloseComponent();
      builder.CloseElement();
      builder.AddMarkupContent(36, "\r\n\r\n");

      if (isValid)
        builder.AddMarkupContent(37, "<p>All of the questions has been answered.</p>\r\n");
      else
        builder.AddMarkupContent(38, "<p>There are unanswered questions.</p>\r\n");
    }

    // Renders a required text field for the answer at the given index.
    private void RenderNumberQuestion(RenderTreeBuilder builder, int index)
    {
      builder.OpenElement(10, "p");
      builder.OpenComponent<MatTextField>(11);
      builder.AddAttribute(12, "Required", true);
      builder.AddAttribute(13, "Value", tmAnswers[index]);
      builder.AddAttribute(14, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { tmAnswers[index] = value; }));
      // Gives MatTextField an expression naming the exact array element it edits, which Blazor
      // input components use to identify the bound field. The lambda captures index, not a loop
      // variable, so each field keeps its own slot.
      builder.AddAttribute(15, "ValueExpression", (Expression<Func<string>>)(() => tmAnswers[index]));
      builder.CloseComponent();
      builder.AddContent(16, " ");
      builder.AddContent(17, tmAnswers[index]);
      builder.CloseElement();
    }

    // Renders a Yes/No radio group followed by the chosen value.
    private void RenderYesNoQuestion(RenderTreeBuilder builder, int index)
    {
      RenderRadioGroup(builder, index, yesNoOptions);
      builder.AddMarkupContent(20, "\r\n  Chosen: ");
      builder.AddContent(21, tmAnswers[index]);
    }

    // Renders a 1 to 5 rating radio group inside a paragraph.
    private void RenderScaleQuestion(RenderTreeBuilder builder, int index)
    {
      builder.OpenElement(30, "p");
      RenderRadioGroup(builder, index, scaleOptions);
      builder.AddMarkupContent(31, "\r\n    Chosen: ");
      builder.AddContent(32, tmAnswers[index]);
      builder.CloseElement();
    }

    /// <summary>
    /// Shared by the Yes/No and scale renderers. The option strings themselves become the stored
    /// answers, so tmAnswers holds "Yes", "No" or "1" to "5" for these questions.
    /// </summary>
    private void RenderRadioGroup(RenderTreeBuilder builder, int index, string[] options)
    {
      builder.OpenComponent<MatRadioGroup>(40);
      builder.AddAttribute(41, "Value", tmAnswers[index]);
      builder.AddAttribute(42, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { tmAnswers[index] = value; }));
      builder.AddAttribute(43, "ChildContent", (RenderFragment)(groupBuilder =>
      {
        foreach (string option in options)
        {
          groupBuilder.OpenComponent<MatRadioButton>(44);
          groupBuilder.AddAttribute(45, "Value", option);
          groupBuilder.AddAttribute(46, "Label", option);
          groupBuilder.CloseComponent();
        }
      }));
      builder.CloseComponent();
    }

    // Validates if all questions has been answered. If all
    // done, then sets the "isValid" field value to true
    // to enable the send button.
    private void validateQs()
    {
      // Counts answered slots plus one for a parseable sprint, so a complete form must reach
      // questions.Length + 1, which is 38.
      int validCount = 0;

      for (int i = 0; i < tmAnswers.Length; i++)
      {
        if (tmAnswers[i] != null)
        {
          if (tmAnswers[i] != "")
          {
            validCount++;
          }
        }
      }

      // Any integer string passes here, but the selector only offers "" and "1" to "6".
      if (int.TryParse(strSprint, out valSprint))
        validCount++;

      Console.WriteLine("validCount: {0}", validCount);

      // Example: 36 answered questions plus a chosen sprint gives 37, which is not 38, so isValid
      // stays false. All 37 answers with the blank sprint option also gives 37.
      if (validCount == tmAnswers.Length + 1)
        isValid = true;
      else
        isValid = false;

      Console.WriteLine("[{0}]", string.Join(", ", tmAnswers));
    }
  }
}
