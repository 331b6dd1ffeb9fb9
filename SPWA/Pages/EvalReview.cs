/*
 * Renders a page that compares two students' evaluation answers in three tabbed tables
 * (individual, teammate, product owner), with a project menu and a sprint menu above them. On
 * initialization, EvalGen pairs each hard-coded question array with its two answer arrays to build
 * EvalAnswers rows. The component then reads the signed-in user's name from the cascaded
 * authentication state and loads that user's projects and evaluations through the injected
 * services. BuildRenderTree builds the markup by hand. Each button passes a ForwardRef that its
 * MatMenu targets, and reference captures store the menus so the click handlers can open them. The
 * table lists are filled before the first await, so the tables have rows on the first render,
 * while the project menu starts empty and fills on a later render.
 */
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using MatBlazor;
using System.Threading.Tasks;
using System;
using SPWA.DataAccess.Data.EvaluationServices;
using System.Linq;
using SPWA.DataAccess.Data.Models;
using Project.Data.Project;
using Microsoft.AspNetCore.Components.Server;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SPWA.Pages
{
    /// <summary>
    /// The route makes this component a page at /evaluationReview. It derives straight from
    /// ComponentBase and supplies its own BuildRenderTree instead of a template.
    /// </summary>
    [Route("/evaluationReview")]
    public class EvalReview : ComponentBase
    {
        /// <summary>
        /// Supplied by dependency injection before OnInitializedAsync runs, and used only there, to
        /// load evaluations by the user's name.
        /// </summary>
        [Inject]
        private EvaluationServices EvaluationServices { get; set; }
        /// <summary>
        /// Injected the same way; its GetProjectAsync result becomes the list shown in the project
        /// menu.
        /// </summary>
        [Inject]
        private ProjectService ProjectService { get; set; }
        #region TableParameter
        /// <summary>
        /// Rows for the ProductOwner tab. These three lists start empty and only EvalGen appends to
        /// them, so they already hold rows when the tables first render.
        /// </summary>
        private List<SPWA.DataAccess.Data.EvalAnswers> responsesPO = new List<SPWA.DataAccess.Data.EvalAnswers>();
        private List<SPWA.DataAccess.Data.EvalAnswers> responsesSE = new List<SPWA.DataAccess.Data.EvalAnswers>();
        private List<SPWA.DataAccess.Data.EvalAnswers> responsesTM = new List<SPWA.DataAccess.Data.EvalAnswers>();
        /// <summary>
        /// Working variables for EvalGen. Each loop pass assigns a fresh EvalAnswers here before
        /// adding it, so after EvalGen each one points at the last row of its list, and these
        /// initial objects are replaced on the first pass.
        /// </summary>
        private SPWA.DataAccess.Data.EvalAnswers responsePO { get; set; } = new SPWA.DataAccess.Data.EvalAnswers();
        private SPWA.DataAccess.Data.EvalAnswers responseSE { get; set; } = new SPWA.DataAccess.Data.EvalAnswers();
        private SPWA.DataAccess.Data.EvalAnswers responseTM { get; set; } = new SPWA.DataAccess.Data.EvalAnswers();

        #endregion


        #region Questions and Responses
        /// <summary>
        /// Product owner questions. EvalGen pairs entry i with entry i of responsePO1 and
        /// responsePO2, so all three arrays must keep the same length, four here.
        /// </summary>
        private string[] questionsPO = { "1: Has your product owner been in touch with you throughout the sprint?",
                                         "2: Has your product owner properly set the expectation for what should be delivered by the end of the sprint?",
                                         "3: Has your product owner change the requirements in the middle of the sprint?",
                                         "4: Are you happy with the frequency and quality of the feedback that you have received from your product owner during the sprint?"
                                       };
        /// <summary>
        /// Answers shown in the Student 1 column of the ProductOwner tab, matched by position; for
        /// example, index 2 puts "1" beside question 3.
        /// </summary>
        private string[] responsePO1 = { "5", "5", "1", "5" };
        /// <summary>
        /// Student 2 column of the ProductOwner tab, matched by index the same way as responsePO1.
        /// </summary>
        private string[] responsePO2 = { "5", "4", "2", "5" };

        /// <summary>
        /// Self-evaluation questions. This array, responseSE1 and responseSE2 must all hold 27
        /// entries, because EvalGen walks them by this array's length.
        /// </summary>
        private string[] questionsSE = { "1: Hours worked",
                                         "2: Number of days with more than two hours of work",
                                         "3: Number of days with more than two hours of overlapping work time with one or more teammates",
                                         "4: Daily Scrum Meetings - Number of days attending the meeting on time",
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
                                         "26: Story Points - Number of points assigned to you",
                                         "27: Story Points - Number of points approved by PO"
        };
        /// <summary>
        /// Student 1 answers for the Individual tab in question order: six counts, nineteen Yes
        /// answers for questions 7 to 25, then two story point values, 27 in all, every one stored
        /// as a string.
        /// </summary>
        private string[] responseSE1 = {"5", "5", "1", "5", "1", "1", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes",
                                        "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "1", "1"};
        /// <summary>
        /// Student 2 answers for the Individual tab, laid out and indexed the same way as
        /// responseSE1.
        /// </summary>
        private string[] responseSE2 = {"5", "5", "1", "5", "1", "1", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes",
                                        "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "1", "1"};

        /// <summary>
        /// Teammate questions. This array, responseTM1 and responseTM2 must all hold 37 entries,
        /// because EvalGen walks them by this array's length.
        /// </summary>
        private string[] questionsTM = { "1: Total hours of working together on the same problem (not including ceremonial meeting times spent together)?",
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
                                         "37: Was flexible/adaptable to changing requirements?"};

        /// <summary>
        /// Student 1 answers for the Teammate tab: six counts, nineteen Yes answers for questions 7
        /// to 25, then twelve values for questions 26 to 37, 37 in all.
        /// </summary>
        private string[] responseTM1 = { "5", "5", "1", "5", "5", "1", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "1", "1", "1", "1", "1", "1", "1", "1", "1", "1", "1", "1" };
        /// <summary>
        /// Student 2 answers for the Teammate tab, with the same layout as responseTM1.
        /// </summary>
        private string[] responseTM2 = { "5", "5", "1", "5", "5", "1", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "Yes", "1", "1", "1", "1", "1", "1", "1", "1", "1", "1", "1", "1" };
        /// <summary>
        /// Starts as an empty list so the project menu's foreach has something to iterate on the
        /// first render, before GetProjectAsync returns; OnInitializedAsync then replaces the whole
        /// list.
        /// </summary>
        private List<Project.Data.Project.Project> projects = new List<Project.Data.Project.Project>();
        /// <summary>
        /// Null until the evaluation service call in OnInitializedAsync returns.
        /// </summary>
        private List<Evaluation> evaluations;

        /// <summary>
        /// The MatMenu components below use these ForwardRefs as their anchors. Whichever button is
        /// given RefBack is the element a menu with the matching TargetForwardRef attaches to.
        /// </summary>
        private ForwardRef buttonForwardRef = new ForwardRef();
        /// <summary>
        /// Anchor for the sprint menu: it is passed as RefBack on the Sprint # button and as
        /// TargetForwardRef on the second MatMenu.
        /// </summary>
        private ForwardRef sprintForwardRef = new ForwardRef();
        /// <summary>
        /// Null until the first render completes and the reference capture stores the project
        /// MatMenu here; ProjectClick depends on that.
        /// </summary>
        private BaseMatMenu ProjectList;
        /// <summary>
        /// Set the same way from the sprint MatMenu, for SprintClick.
        /// </summary>
        private BaseMatMenu SprintList;
        #endregion

        /// <summary>
        /// The render tree is built by hand. Each sequence number is tied to a fixed position in
        /// this code so the diff can match frames between renders; when inserting frames, keep the
        /// numbers unique and increasing, and never compute them at run time. The layout is a title
        /// bar with two button-and-menu pairs, a divider, then a tab group of three tables.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The dialog title serves as a header bar that holds the Project Name and Sprint #
            // buttons and their menus.
            builder.OpenComponent<MatDialogTitle>(0);
            builder.AddAttribute(1, "Class", "mat-h1");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(titleBuilder => {
                // Whitespace markup frames like this one only mirror template formatting and have
                // no effect on behavior.
                titleBuilder.AddMarkupContent(3, "\r\n    ");
                titleBuilder.OpenComponent<MatButton>(4);
                titleBuilder.AddAttribute(5, "Label", "Project Name");
                // The click only opens the menu. ProjectClick needs ProjectList, which the capture
                // at sequence 25 sets after the first render.
                titleBuilder.AddAttribute(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ProjectClick));
                // RefBack hands this button's element to buttonForwardRef, and the MatMenu below
                // uses that as its anchor.
                titleBuilder.AddAttribute(7, "RefBack", buttonForwardRef);
                titleBuilder.CloseComponent();
                titleBuilder.AddMarkupContent(8, "\r\n    ");
                titleBuilder.OpenComponent<MatMenu>(9);
                // The shared ForwardRef ties this menu to the Project Name button.
                titleBuilder.AddAttribute(10, "TargetForwardRef", buttonForwardRef);
                titleBuilder.AddAttribute(11, "Style", "font-family:\'Nunito\';font-size:x-large");
                titleBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(menuBuilder => {
                    menuBuilder.AddMarkupContent(13, "\r\n        ");
                    menuBuilder.OpenComponent<MatList>(14);
                    menuBuilder.AddAttribute(15, "ChildContent", (RenderFragment)(listBuilder => {
                        listBuilder.AddMarkupContent(16, "\r\n");
                        // One list item per loaded project. On the first render projects is still
                        // the empty list, so the menu opens empty until loading in
                        // OnInitializedAsync finishes and the component renders again.
                        foreach (var project in projects)
                        {
                            // Sequence numbers 17 through 22 repeat on every iteration. The items
                            // carry no key, so the diff matches them to the previous render by
                            // position.
                            listBuilder.AddContent(17, "                ");
                            listBuilder.OpenComponent<MatListItem>(18);
                            // Every item gets the same handler, and ProjectItemClick takes no
                            // argument, so the handler cannot tell which project was clicked.
                            listBuilder.AddAttribute(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ProjectItemClick));
                            listBuilder.AddAttribute(20, "ChildContent", (RenderFragment)(itemBuilder => {
                                // The lambda captures the foreach variable. In C# 5 and later that
                                // variable is new on each iteration, so each item shows its own
                                // project's Title.
                                itemBuilder.AddContent(21, project.Title);
                            }
                            ));
                            listBuilder.CloseComponent();
                            listBuilder.AddMarkupContent(22, "\r\n");
                        }
                        listBuilder.AddContent(23, "        ");
                    }
                    ));
                    menuBuilder.CloseComponent();
                    menuBuilder.AddMarkupContent(24, "\r\n    ");
                }
                ));
                // The capture sits inside the open MatMenu frame, after its attributes, and stores
                // the menu instance once it is rendered. The instance is cast to MatMenu and kept
                // as BaseMatMenu so OpenAsync can be called on it.
                titleBuilder.AddComponentReferenceCapture(25, menu => {
                    ProjectList = (MatMenu)menu;
                }
                );
                titleBuilder.CloseComponent();
                titleBuilder.AddMarkupContent(26, "\r\n    ");
                titleBuilder.OpenComponent<MatButton>(27);
                titleBuilder.AddAttribute(28, "Label", "Sprint #");
                // Same pattern as the project button: SprintClick opens the menu captured at
                // sequence 64.
                titleBuilder.AddAttribute(29, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SprintClick));
                titleBuilder.AddAttribute(30, "RefBack", sprintForwardRef);
                titleBuilder.CloseComponent();
                titleBuilder.AddMarkupContent(31, "\r\n    ");
                // The sprint menu lists six fixed entries that do not depend on projects, and no
                // click handler is attached to any of them here.
                titleBuilder.OpenComponent<MatMenu>(32);
                titleBuilder.AddAttribute(33, "TargetForwardRef", sprintForwardRef);
                titleBuilder.AddAttribute(34, "ChildContent", (RenderFragment)(menuBuilder => {
                    menuBuilder.AddMarkupContent(35, "\r\n        ");
                    menuBuilder.OpenComponent<MatList>(36);
                    menuBuilder.AddAttribute(37, "ChildContent", (RenderFragment)(listBuilder => {
                        listBuilder.AddMarkupContent(38, "\r\n            ");
                        listBuilder.OpenComponent<MatListItem>(39);
                        listBuilder.AddAttribute(40, "ChildContent", (RenderFragment)(itemBuilder => {
                            itemBuilder.AddContent(41, "Sprint 1");
                        }
                        ));
                        listBuilder.CloseComponent();
                        listBuilder.AddMarkupContent(42, "\r\n            ");
                        listBuilder.OpenComponent<MatListItem>(43);
                        listBuilder.AddAttribute(44, "ChildContent", (RenderFragment)(itemBuilder => {
                            itemBuilder.AddContent(45, "Sprint 2");
                        }
                        ));
                        listBuilder.CloseComponent();
                        listBuilder.AddMarkupContent(46, "\r\n            ");
                        listBuilder.OpenComponent<MatListItem>(47);
                        listBuilder.AddAttribute(48, "ChildContent", (RenderFragment)(itemBuilder => {
                            itemBuilder.AddContent(49, "Sprint 3");
                        }
                        ));
                        listBuilder.CloseComponent();
                        listBuilder.AddMarkupContent(50, "\r\n            ");
                        listBuilder.OpenComponent<MatListItem>(51);
                        listBuilder.AddAttribute(52, "ChildContent", (RenderFragment)(itemBuilder => {
                            itemBuilder.AddContent(53, "Sprint 4");
                        }
                        ));
                        listBuilder.CloseComponent();
                        listBuilder.AddMarkupContent(54, "\r\n            ");
                        listBuilder.OpenComponent<MatListItem>(55);
                        listBuilder.AddAttribute(56, "ChildContent", (RenderFragment)(itemBuilder => {
                            itemBuilder.AddContent(57, "Sprint 5");
                        }
                        ));
                        listBuilder.CloseComponent();
                        listBuilder.AddMarkupContent(58, "\r\n            ");
                        listBuilder.OpenComponent<MatListItem>(59);
                        listBuilder.AddAttribute(60, "ChildContent", (RenderFragment)(itemBuilder => {
                            itemBuilder.AddContent(61, "Sprint 6");
                        }
                        ));
                        listBuilder.CloseComponent();
                        listBuilder.AddMarkupContent(62, "\r\n        ");
                    }
                    ));
                    menuBuilder.CloseComponent();
                    menuBuilder.AddMarkupContent(63, "\r\n    ");
                }
                ));
                // Stores the sprint MatMenu in SprintList for SprintClick.
                titleBuilder.AddComponentReferenceCapture(64, menu => {
                    SprintList = (MatMenu)menu;
                }
                );
                titleBuilder.CloseComponent();
                titleBuilder.AddMarkupContent(65, "\r\n");
            }
            ));
            builder.CloseComponent();
            builder.AddMarkupContent(66, "\r\n");
            builder.OpenComponent<MatDivider>(67);
            builder.CloseComponent();
            builder.AddMarkupContent(68, "\r\n");
            // Three tabs, one per list: Individual shows responsesSE, Teammate shows responsesTM
            // and ProductOwner shows responsesPO, each with the same three-column layout.
            builder.OpenComponent<MatTabGroup>(69);
            builder.AddAttribute(70, "ChildContent", (RenderFragment)(tabsBuilder => {
                tabsBuilder.AddMarkupContent(71, "\r\n    ");
                tabsBuilder.OpenComponent<MatTab>(72);
                tabsBuilder.AddAttribute(73, "Label", "Individual");
                tabsBuilder.AddAttribute(74, "ChildContent", (RenderFragment)(tabBuilder => {
                    tabBuilder.AddMarkupContent(75, "\r\n        ");
                    tabBuilder.OpenComponent<MatTable<SPWA.DataAccess.Data.EvalAnswers>>(76);
                    tabBuilder.AddAttribute(77, "Class", "mat-elevation-z5");
                    // The list instance is passed in directly. EvalGen fills it before the first
                    // await in OnInitializedAsync, so the table already has all 27 rows when it
                    // first renders.
                    tabBuilder.AddAttribute(78, "Items", responsesSE);
                    tabBuilder.AddAttribute(79, "LoadOnScroll", true);
                    tabBuilder.AddAttribute(80, "ShowPaging", true);
                    // The sort label, load on scroll and debounce delay are passed through
                    // unchanged to MatTable, and the same settings are repeated in each tab.
                    tabBuilder.AddAttribute(81, "SortLabel", "Questions");
                    tabBuilder.AddAttribute(82, "DebounceMilliseconds", 150);
                    // With 27 self-evaluation rows and a page size of 30, all rows fit on page
                    // one; adding more than three questions would spill onto a second page.
                    tabBuilder.AddAttribute(83, "PageSize", 30);
                    tabBuilder.AddAttribute(84, "HeaderRowTemplate", (RenderFragment)(headerBuilder => {
                        headerBuilder.AddMarkupContent(85, "\r\n                ");
                        // The header is raw markup. Its three th cells must stay in the same order
                        // as the td cells the RowTemplate writes.
                        headerBuilder.AddMarkupContent(86, "<th style=\"min-width:350px;\">Questions</th>\r\n                ");
                        headerBuilder.AddMarkupContent(87, "<th style=\"min-width:145px;\">Student 1</th>\r\n                ");
                        headerBuilder.AddMarkupContent(88, "<th style=\"min-width:145px;\">Student 2</th>\r\n            ");
                    }
                    ));
                    // MatTable calls this template once per item with that EvalAnswers as context,
                    // writing the question, Student1 and Student2 into three cells.
                    tabBuilder.AddAttribute(89, "RowTemplate", (RenderFragment<SPWA.DataAccess.Data.EvalAnswers>)((context) => (rowBuilder) => {
                        rowBuilder.AddMarkupContent(90, "\r\n                ");
                        rowBuilder.OpenElement(91, "td");
                        rowBuilder.AddContent(92, context.Questions);
                        rowBuilder.CloseElement();
                        rowBuilder.AddMarkupContent(93, "\r\n                ");
                        rowBuilder.OpenElement(94, "td");
                        rowBuilder.AddContent(95, context.Student1);
                        rowBuilder.CloseElement();
                        rowBuilder.AddMarkupContent(96, "\r\n                ");
                        rowBuilder.OpenElement(97, "td");
                        rowBuilder.AddContent(98, context.Student2);
                        rowBuilder.CloseElement();
                        rowBuilder.AddMarkupContent(99, "\r\n            ");
                    }
                    ));
                    tabBuilder.CloseComponent();
                    tabBuilder.AddMarkupContent(100, "\r\n    ");
                }
                ));
                tabsBuilder.CloseComponent();
                tabsBuilder.AddMarkupContent(101, "\r\n    ");
                tabsBuilder.OpenComponent<MatTab>(102);
                tabsBuilder.AddAttribute(103, "Label", "Teammate");
                tabsBuilder.AddAttribute(104, "ChildContent", (RenderFragment)(tabBuilder => {
                    tabBuilder.AddMarkupContent(105, "\r\n        ");
                    tabBuilder.OpenComponent<MatTable<SPWA.DataAccess.Data.EvalAnswers>>(106);
                    tabBuilder.AddAttribute(107, "Class", "mat-elevation-z5");
                    tabBuilder.AddAttribute(108, "Items", responsesTM);
                    tabBuilder.AddAttribute(109, "LoadOnScroll", true);
                    tabBuilder.AddAttribute(110, "ShowPaging", true);
                    tabBuilder.AddAttribute(111, "SortLabel", "Questions");
                    tabBuilder.AddAttribute(112, "DebounceMilliseconds", 150);
                    // Teammate table: its 37 rows fit under a page size of 50, so they show on one
                    // page.
                    tabBuilder.AddAttribute(113, "PageSize", 50);
                    tabBuilder.AddAttribute(114, "HeaderRowTemplate", (RenderFragment)(headerBuilder => {
                        headerBuilder.AddMarkupContent(115, "\r\n                ");
                        headerBuilder.AddMarkupContent(116, "<th style=\"min-width:350px;\">Questions</th>\r\n                ");
                        headerBuilder.AddMarkupContent(117, "<th style=\"min-width:145px;\">Student 1</th>\r\n                ");
                        headerBuilder.AddMarkupContent(118, "<th style=\"min-width:145px;\">Student 2</th>\r\n            ");
                    }
                    ));
                    tabBuilder.AddAttribute(119, "RowTemplate", (RenderFragment<SPWA.DataAccess.Data.EvalAnswers>)((context) => (rowBuilder) => {
                        rowBuilder.AddMarkupContent(120, "\r\n                ");
                        rowBuilder.OpenElement(121, "td");
                        rowBuilder.AddContent(122, context.Questions);
                        rowBuilder.CloseElement();
                        rowBuilder.AddMarkupContent(123, "\r\n                ");
                        rowBuilder.OpenElement(124, "td");
                        rowBuilder.AddContent(125, context.Student1);
                        rowBuilder.CloseElement();
                        rowBuilder.AddMarkupContent(126, "\r\n                ");
                        rowBuilder.OpenElement(127, "td");
                        rowBuilder.AddContent(128, context.Student2);
                        rowBuilder.CloseElement();
                        rowBuilder.AddMarkupContent(129, "\r\n            ");
                    }
                    ));
                    tabBuilder.CloseComponent();
                    tabBuilder.AddMarkupContent(130, "\r\n    ");
                }
                ));
                tabsBuilder.CloseComponent();
                tabsBuilder.AddMarkupContent(131, "\r\n    ");
                tabsBuilder.OpenComponent<MatTab>(132);
                tabsBuilder.AddAttribute(133, "Label", "ProductOwner");
                tabsBuilder.AddAttribute(134, "ChildContent", (RenderFragment)(tabBuilder => {
                    tabBuilder.AddMarkupContent(135, "\r\n        ");
                    tabBuilder.OpenComponent<MatTable<SPWA.DataAccess.Data.EvalAnswers>>(136);
                    tabBuilder.AddAttribute(137, "Class", "mat-elevation-z5");
                    tabBuilder.AddAttribute(138, "Items", responsesPO);
                    tabBuilder.AddAttribute(139, "LoadOnScroll", true);
                    tabBuilder.AddAttribute(140, "ShowPaging", true);
                    tabBuilder.AddAttribute(141, "SortLabel", "Questions");
                    tabBuilder.AddAttribute(142, "DebounceMilliseconds", 150);
                    // ProductOwner table: 4 rows under a page size of 5 fit on one page; a fifth
                    // question would still fit, and a sixth would start page two.
                    tabBuilder.AddAttribute(143, "PageSize", 5);
                    tabBuilder.AddAttribute(144, "HeaderRowTemplate", (RenderFragment)(headerBuilder => {
                        headerBuilder.AddMarkupContent(145, "\r\n                ");
                        headerBuilder.AddMarkupContent(146, "<th style=\"min-width:350px;\">Questions</th>\r\n                ");
                        headerBuilder.AddMarkupContent(147, "<th style=\"min-width:145px;\">Student 1</th>\r\n                ");
                        headerBuilder.AddMarkupContent(148, "<th style=\"min-width:145px;\">Student 2</th>\r\n            ");
                    }
                    ));
                    tabBuilder.AddAttribute(149, "RowTemplate", (RenderFragment<SPWA.DataAccess.Data.EvalAnswers>)((context) => (rowBuilder) => {
                        rowBuilder.AddMarkupContent(150, "\r\n                ");
                        rowBuilder.OpenElement(151, "td");
                        rowBuilder.AddContent(152, context.Questions);
                        rowBuilder.CloseElement();
                        rowBuilder.AddMarkupContent(153, "\r\n                ");
                        rowBuilder.OpenElement(154, "td");
                        rowBuilder.AddContent(155, context.Student1);
                        rowBuilder.CloseElement();
                        rowBuilder.AddMarkupContent(156, "\r\n                ");
                        rowBuilder.OpenElement(157, "td");
                        rowBuilder.AddContent(158, context.Student2);
                        rowBuilder.CloseElement();
                        rowBuilder.AddMarkupContent(159, "\r\n            ");
                    }
                    ));
                    tabBuilder.CloseComponent();
                    tabBuilder.AddMarkupContent(160, "\r\n    ");
                }
                ));
                tabsBuilder.CloseComponent();
                tabsBuilder.AddMarkupContent(161, "\r\n");
            }
            ));
            builder.CloseComponent();
        }

        /// <summary>
        /// Cascaded from an authentication provider above this component. OnInitializedAsync awaits
        /// it without checking, so without such an ancestor the property stays null and awaiting it
        /// throws NullReferenceException.
        /// </summary>
        [CascadingParameter] private Task<AuthenticationState> authenticationStateTask { get; set; }
        
        /// <summary>
        /// Turns the parallel arrays into row objects: for each index i it creates one EvalAnswers
        /// holding question i and answer i from each student's array, then appends it. It never
        /// clears the lists, so a second call would duplicate every row; OnInitializedAsync calls
        /// it once per component instance.
        /// </summary>
        private void EvalGen()
        {

            // responsePO1 and responsePO2 must be as long as questionsPO. A shorter one throws
            // IndexOutOfRangeException.
            for (int i = 0; i < questionsPO.Length; i++)
            {
                // A new object on each pass matters: reusing one instance would add the same
                // reference repeatedly, and every row would show the last question.
                responsePO = new SPWA.DataAccess.Data.EvalAnswers();
                responsePO.Questions = questionsPO[i];
                responsePO.Student1 = responsePO1[i];
                responsePO.Student2 = responsePO2[i];
                responsesPO.Add(responsePO);
            }

            // If a question is added to questionsSE without matching answers in both arrays, this
            // loop throws.
            for (int i = 0; i < questionsSE.Length; i++)
            {
                responseSE = new SPWA.DataAccess.Data.EvalAnswers();
                responseSE.Questions = questionsSE[i];
                responseSE.Student1 = responseSE1[i];
                responseSE.Student2 = responseSE2[i];
                responsesSE.Add(responseSE);
            }

            // responseTM1 and responseTM2 must change together with questionsTM.
            for (int i = 0; i < questionsTM.Length; i++)
            {
                responseTM = new SPWA.DataAccess.Data.EvalAnswers();
                responseTM.Questions = questionsTM[i];
                responseTM.Student1 = responseTM1[i];
                responseTM.Student2 = responseTM2[i];
                responsesTM.Add(responseTM);
            }

        }
        /// <summary>
        /// Runs once when the component is created. EvalGen runs synchronously first so the tables
        /// have rows for the render that happens at the first incomplete await; the project menu
        /// gets its items on the render after this method finishes.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            this.EvalGen();

            var authState = await authenticationStateTask;
            var user = authState.User;
            // Identity.Name is null for a user without a name claim, and that value is passed to
            // both services as it is.
            projects = await ProjectService.GetProjectAsync(user.Identity.Name);
            // The two loads run one after the other, not at the same time, and each replaces its
            // field only after its call returns.
            evaluations = await EvaluationServices.GetEvaluationAsync(user.Identity.Name);
        }
        /// <summary>
        /// Opens the project menu anchored to its button. The Task from OpenAsync is not awaited,
        /// so the handler returns without waiting for the menu.
        /// </summary>
        public void ProjectClick(MouseEventArgs e)
        {
            this.ProjectList.OpenAsync();
        }
        /// <summary>
        /// Opens the sprint menu through SprintList in the same way.
        /// </summary>
        public void SprintClick(MouseEventArgs e)
        {
            this.SprintList.OpenAsync();
        }
        /// <summary>
        /// Bound to every project list item; all it does is write a fixed message to the console
        /// output.
        /// </summary>
        public void ProjectItemClick()
        {
            Console.WriteLine("CLicked matitemlist");
        }

    }
}
