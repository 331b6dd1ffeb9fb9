/*
 * Serves the /projects page: it lists projects as cards in a grid and offers a Read More dialog,
 * locking and releasing, and admin-only creating and editing. OnInitializedAsync loads the list
 * through the component-owned Service and records the signed-in principal. Until that list exists,
 * BuildRenderTree shows only a loading line. Three flags choose which dialog is open:
 * ReadMorePopup, ShowPopup and lockPop. All the dialogs share the single objProject field, so each
 * handler points objProject at a project before it raises its flag. The save, lock, release and
 * apply handlers write through Service.UpdateProjectAsync or CreateProjectAsync, and only
 * SaveProject reloads the list afterwards.
 */
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Identity;
using SPWA.DataAccess.Data;

namespace SPWA.Pages
{
    /// <summary>
    /// OwningComponentBase&lt;T&gt; resolves Service from a dependency-injection scope that belongs
    /// to this component and is disposed with it, so one service instance serves every call this
    /// page makes.
    /// </summary>
    [Route("/projects")]
    public class Projects : OwningComponentBase<Project.Data.Project.ProjectService>
    {
        /// <summary>
        /// Assigned in OnInitializedAsync right after the list loads. BuildRenderTree reads its
        /// Identity.Name only for cards that are already locked and inside the lock dialog, to
        /// decide whether the viewer holds the lock.
        /// </summary>
        private ClaimsPrincipal CurrentUser;
        /// <summary>
        /// A null value means the list has not loaded yet, and the page then renders only the
        /// heading and Loading. SaveProject replaces the whole list. Lock, release and apply do not
        /// reload it. They change the very instance a card renders, because ReadProject and
        /// LockProject hand objProject the card's object.
        /// </summary>
        private List<Project.Data.Project.Project> projects;

        /// <summary>
        /// Supplied by an ancestor as a cascading value. OnInitializedAsync and each handler await
        /// it again to read the current user's name. Awaiting an already completed task simply
        /// returns the same state.
        /// </summary>
        [CascadingParameter]
        private Task<AuthenticationState> authenticationStateTask { get; set; }
        public UserManager<ApplicationUser> UserManager { get; private set; }

        /// <summary>
        /// Used only by ApplyToProject, to load and then save the applying user's record.
        /// </summary>
        [Inject]
        private UserManager<ApplicationUser> _UserManager { get; set; }
        [Inject]
        private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

        List<string> Options = new List<string> { "Approved", "Rejected" };
        ApplicationUser objUser = new ApplicationUser();
        /// <summary>
        /// True while the Lock/Release modal is in the tree. LockProject sets it. ClosePopup,
        /// ConfirmLockProject and ReleaseProject clear it.
        /// </summary>
        bool lockPop = false;
        /// <summary>
        /// Holds the project shown by whichever dialog is open. ReadProject and LockProject point it
        /// at the card's own instance; EditProject gives the form a copy.
        /// </summary>
        Project.Data.Project.Project objProject = new Project.Data.Project.Project();
        /// <summary>
        /// True while the Edit/New modal is in the tree. AddNewProject and EditProject set it.
        /// ClosePopup and the first step of SaveProject clear it.
        /// </summary>
        private bool ShowPopup = false;
        /// <summary>
        /// Bound both ways to the MatDialog's IsOpen. ReadProject sets it, and the Back button or
        /// the dialog's IsOpenChanged callback clears it.
        /// </summary>
        private bool ReadMorePopup = false;

        /// <summary>
        /// Sequence numbers belong to a source position, not to a loop pass. Every card reuses 6
        /// through 65, and the diff matches elements by those numbers, so new markup needs new
        /// unique numbers. Every Open call needs its matching Close call in the same nesting order.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h1>Projects</h1>\r\n");

            // The early return also skips every dialog, so none of them exist until the list has
            // loaded.
            if (projects == null)
            {
                builder.AddMarkupContent(1, "<p><em>Loading...</em></p>\r\n");
                return;
            }

            // layout grid replaces table and will work with multiple projects
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "mat-layout-grid");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "mat-layout-grid-inner");
            // Each pass builds one grid cell. Since C# 5 the foreach variable is fresh on each
            // pass, so each card's Read More, Lock and Edit callbacks capture that card's own
            // project rather than the last one in the list.
            foreach (var project in projects)
            {
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "mat-layout-grid-cell");
                builder.OpenComponent<MatCard>(8);
                builder.AddAttribute(9, "class", "mat-card-test");
                // These RenderFragment lambdas run later, when MatCard renders its ChildContent,
                // not at this point. They read the captured project at that time.
                builder.AddAttribute(10, "ChildContent", (RenderFragment)(cardBuilder =>
                {
                    // data
                    cardBuilder.OpenComponent<MatCardContent>(11);
                    cardBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(contentBuilder =>
                    {
                        contentBuilder.OpenElement(13, "mat-card-header");
                        contentBuilder.AddAttribute(14, "style", "background-color:dodgerblue;");
                        contentBuilder.OpenElement(15, "mat-card-title-group");
                        contentBuilder.OpenElement(16, "mat-card-title");
                        contentBuilder.OpenComponent<MatHeadline6>(17);
                        contentBuilder.AddAttribute(18, "Style", "padding-left: 1em; color:white; font-weight:bolder");
                        contentBuilder.AddAttribute(19, "ChildContent", (RenderFragment)(headlineBuilder =>
                        {
                            // ToUpper is called on Title directly, so every listed project needs a
                            // non-null Title. The Save button in the edit modal stays disabled
                            // while Title is null.
                            headlineBuilder.AddContent(20, project.Title.ToUpper());
                            // IsActive is a nullable bool here, as the checkbox binder's bool?
                            // shows, so == true sends both null and false to the else branch. The
                            // else branch draws the same icon without the green colour.
                            if (project.IsActive == true)
                            {
                                headlineBuilder.OpenComponent<MatIcon>(21);
                                headlineBuilder.AddAttribute(22, "Icon", "check_circle");
                                headlineBuilder.AddAttribute(23, "Style", "color:lawngreen; float:right;padding-right:.5em; padding-top:.3em");
                                headlineBuilder.CloseComponent();
                            }
                            else
                            {
                                headlineBuilder.OpenComponent<MatIcon>(24);
                                headlineBuilder.AddAttribute(25, "Icon", "check_circle");
                                headlineBuilder.AddAttribute(26, "Style", "float:right;padding-right:.5em; padding-top:.3em");
                                headlineBuilder.CloseComponent();
                            }
                        }));
                        contentBuilder.CloseComponent();
                        contentBuilder.CloseElement();
                        contentBuilder.OpenComponent<MatSubtitle2>(27);
                        contentBuilder.AddAttribute(28, "Style", "padding-left: 2em; color:white; padding-right: 1em");
                        contentBuilder.AddAttribute(29, "ChildContent", (RenderFragment)(subtitleBuilder =>
                        {
                            subtitleBuilder.AddMarkupContent(30, "\r\nOwner: ");
                            // For projects created on this page, SaveProject sets OwnerId to the
                            // creator's Identity.Name. AddContent HTML-encodes the value.
                            subtitleBuilder.AddContent(31, project.OwnerId);
                        }));
                        contentBuilder.CloseComponent();
                        contentBuilder.CloseElement();
                        contentBuilder.CloseElement();
                        contentBuilder.OpenComponent<MatBody2>(32);
                        contentBuilder.AddAttribute(33, "class", "mat-card-text");
                        contentBuilder.AddAttribute(34, "Style", "padding-left: 1em");
                        contentBuilder.AddAttribute(35, "ChildContent", (RenderFragment)(detailsBuilder =>
                        {
                            detailsBuilder.AddContent(36, project.Details);
                        }));
                        contentBuilder.CloseComponent();
                        contentBuilder.OpenComponent<MatBody2>(37);
                        contentBuilder.AddAttribute(38, "Style", "padding-left: 1em");
                        contentBuilder.AddAttribute(39, "ChildContent", (RenderFragment)(infoBuilder =>
                        {
                            infoBuilder.AddMarkupContent(40, "\r\nProject Lock by: ");
                            infoBuilder.AddContent(41, project.UserLockID);
                            // AddMarkupContent inserts its string as raw markup, so the <br> tags
                            // become line breaks. The words in this string print exactly as
                            // written. Only the AddContent calls show values taken from the
                            // project.
                            infoBuilder.AddMarkupContent(42, " <br>\r\nSkills preferred: project.reqSkills <br>\r\n\r\nCurrently enrolled: project.members.Length student(s) <br>\r\nMax Capacity: ");
                            infoBuilder.AddContent(43, project.MaxStudents);
                            infoBuilder.AddMarkupContent(44, " student(s) <br>\r\nCurrent Members: project.members\r\n");
                        }));
                        contentBuilder.CloseComponent();
                    }));
                    cardBuilder.CloseComponent();

                    cardBuilder.OpenComponent<MatCardActions>(45);
                    cardBuilder.AddAttribute(46, "ChildContent", (RenderFragment)(actionsBuilder =>
                    {
                        actionsBuilder.OpenComponent<MatButton>(47);
                        actionsBuilder.AddAttribute(48, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ReadProject(project)));
                        actionsBuilder.AddAttribute(49, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(50, "Read More")));
                        actionsBuilder.CloseComponent();

                        // This picks the lock button. An unlocked card gets Lock Project. A card
                        // locked under the viewer's own name gets Release Project. A card locked
                        // under any other name gets no lock button. Both buttons call LockProject,
                        // and the modal then chooses lock or release from isLock.
                        if (project.isLock == false)
                        {
                            actionsBuilder.OpenComponent<MatButton>(51);
                            actionsBuilder.AddAttribute(52, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LockProject(project)));
                            actionsBuilder.AddAttribute(53, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(54, "Lock Project")));
                            actionsBuilder.CloseComponent();
                        }
                        else if (project.UserLockID == CurrentUser.Identity.Name)
                        {
                            actionsBuilder.OpenComponent<MatButton>(55);
                            actionsBuilder.AddAttribute(56, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LockProject(project)));
                            actionsBuilder.AddAttribute(57, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(58, "Release Project")));
                            actionsBuilder.CloseComponent();
                        }

                        // AuthorizeView renders its ChildContent only for users in the
                        // Administrators role, so only they see Edit Project on each card. The
                        // context parameter is not used.
                        actionsBuilder.OpenComponent<AuthorizeView>(59);
                        actionsBuilder.AddAttribute(60, "Roles", "Administrators");
                        actionsBuilder.AddAttribute(61, "ChildContent", (RenderFragment<AuthenticationState>)(context => adminBuilder =>
                        {
                            adminBuilder.OpenComponent<MatButton>(62);
                            adminBuilder.AddAttribute(63, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditProject(project)));
                            adminBuilder.AddAttribute(64, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(65, "Edit Project")));
                            adminBuilder.CloseComponent();
                        }));
                        actionsBuilder.CloseComponent();
                    }));
                    cardBuilder.CloseComponent();
                }));
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            // Sits below the grid and renders only for Administrators. It is a plain HTML button
            // whose onclick is an EventCallback, so the page re-renders after AddNewProject opens
            // the modal.
            builder.OpenComponent<AuthorizeView>(66);
            builder.AddAttribute(67, "Roles", "Administrators");
            builder.AddAttribute(68, "ChildContent", (RenderFragment<AuthenticationState>)(context => adminBuilder =>
            {
                adminBuilder.OpenElement(69, "p");
                adminBuilder.OpenElement(70, "button");
                adminBuilder.AddAttribute(71, "class", "btn btn-primary");
                adminBuilder.AddAttribute(72, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddNewProject));
                adminBuilder.AddMarkupContent(73, "\r\n                Submit New Project\r\n            ");
                adminBuilder.CloseElement();
                adminBuilder.CloseElement();
            }));
            builder.CloseComponent();

            // MatDialog stays in the tree at all times and ReadMorePopup only drives whether it is
            // open. IsOpenChanged copies any open-state change the dialog reports back into the
            // flag. The next ReadProject then changes the flag from false to true and reopens the
            // dialog.
            builder.OpenComponent<MatDialog>(74);
            builder.AddAttribute(75, "IsOpen", ReadMorePopup);
            builder.AddAttribute(76, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, (bool value) => { ReadMorePopup = value; }));
            builder.AddAttribute(77, "ChildContent", (RenderFragment)(dialogBuilder =>
            {
                dialogBuilder.OpenComponent<MatDialogTitle>(78);
                dialogBuilder.AddAttribute(79, "ChildContent", (RenderFragment)(titleBuilder =>
                {
                    titleBuilder.AddContent(80, " ");
                    // The dialog reads the shared objProject. ReadProject must therefore point it
                    // at a card before raising ReadMorePopup, or the dialog would show whatever
                    // the last handler left there.
                    titleBuilder.AddContent(81, objProject.Title);
                    titleBuilder.AddContent(82, " ");
                }));
                dialogBuilder.CloseComponent();

                dialogBuilder.OpenComponent<MatDialogContent>(83);
                dialogBuilder.AddAttribute(84, "ChildContent", (RenderFragment)(dialogContentBuilder =>
                {
                    dialogContentBuilder.OpenComponent<MatSubtitle2>(85);
                    dialogContentBuilder.AddAttribute(86, "ChildContent", (RenderFragment)(subtitleBuilder =>
                    {
                        subtitleBuilder.AddContent(87, " selectedProj.semester ");
                    }));
                    dialogContentBuilder.CloseComponent();
                    dialogContentBuilder.OpenElement(88, "p");
                    dialogContentBuilder.AddContent(89, " ");
                    dialogContentBuilder.AddContent(90, objProject.Details);
                    dialogContentBuilder.AddContent(91, " ");
                    dialogContentBuilder.CloseElement();
                    dialogContentBuilder.OpenComponent<MatBody2>(92);
                    dialogContentBuilder.AddAttribute(93, "ChildContent", (RenderFragment)(bodyBuilder =>
                    {
                        bodyBuilder.AddMarkupContent(94, "\r\nSkills preferred: selectedProj.reqSkills <br>\r\n\r\nCurrently enrolled: .members.Length student(s) <br>\r\nMax Capacity: ");
                        bodyBuilder.AddContent(95, objProject.MaxStudents);
                        bodyBuilder.AddMarkupContent(96, " student(s) <br>\r\nCurrent Members: selectedProj.members\r\n");
                    }));
                    dialogContentBuilder.CloseComponent();
                }));
                dialogBuilder.CloseComponent();

                dialogBuilder.OpenComponent<MatDialogActions>(97);
                dialogBuilder.AddAttribute(98, "ChildContent", (RenderFragment)(dialogActionsBuilder =>
                {
                    // Only users in the Students role see Apply. ApplyToProject acts on the
                    // project that ReadProject put in objProject.
                    dialogActionsBuilder.OpenComponent<AuthorizeView>(99);
                    dialogActionsBuilder.AddAttribute(100, "Roles", "Students");
                    dialogActionsBuilder.AddAttribute(101, "ChildContent", (RenderFragment<AuthenticationState>)(context => studentBuilder =>
                    {
                        studentBuilder.OpenComponent<MatButton>(102);
                        studentBuilder.AddAttribute(103, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ApplyToProject()));
                        studentBuilder.AddAttribute(104, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(105, "Apply")));
                        studentBuilder.CloseComponent();
                    }));
                    dialogActionsBuilder.CloseComponent();
                    dialogActionsBuilder.OpenComponent<MatButton>(106);
                    // Back clears the flag directly. Re-rendering then passes IsOpen false to the
                    // dialog.
                    dialogActionsBuilder.AddAttribute(107, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs e) => { ReadMorePopup = false; }));
                    dialogActionsBuilder.AddAttribute(108, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(109, "Back")));
                    dialogActionsBuilder.CloseComponent();
                }));
                dialogBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            // The edit modal is plain Bootstrap-style markup forced visible with display:block. It
            // exists in the tree only while ShowPopup is true, so closing it removes the inputs
            // entirely. Their bindings write into objProject, which is EditProject's copy or
            // AddNewProject's new object.
            if (ShowPopup)
            {
                builder.OpenElement(110, "div");
                builder.AddAttribute(111, "class", "modal");
                builder.AddAttribute(112, "tabindex", "-1");
                builder.AddAttribute(113, "style", "display:block");
                builder.AddAttribute(114, "role", "dialog");
                builder.OpenElement(115, "div");
                builder.AddAttribute(116, "class", "modal-dialog");
                builder.OpenElement(117, "div");
                builder.AddAttribute(118, "class", "modal-content");
                builder.OpenElement(119, "div");
                builder.AddAttribute(120, "class", "modal-header");
                builder.AddMarkupContent(121, "<h3 class=\"modal-title\">Edit Project</h3>\r\n");
                builder.OpenElement(122, "button");
                builder.AddAttribute(123, "type", "button");
                builder.AddAttribute(124, "class", "close");
                builder.AddAttribute(125, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClosePopup));
                builder.AddMarkupContent(126, "<span aria-hidden=\"true\">X</span>");
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(127, "div");
                builder.AddAttribute(128, "class", "modal-body");
                builder.AddMarkupContent(129, "<label for=\"Name\" class=\"control-label\">Title</label>\r\n");
                builder.OpenElement(130, "input");
                builder.AddAttribute(131, "type", "text");
                builder.AddAttribute(132, "class", "form-control");
                builder.AddAttribute(133, "placeholder", "Title");
                // These three lines expand @bind. FormatValue turns the field into the attribute
                // string, and CreateBinder parses the change event back into the field.
                // SetUpdatesAttributeName marks value as the attribute the browser edits. Text
                // boxes update on the change event, not on each keystroke.
                builder.AddAttribute(134, "value", BindConverter.FormatValue(objProject.Title));
                builder.AddAttribute(135, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => objProject.Title = value, objProject.Title));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
                builder.AddMarkupContent(136, "<label for=\"exampleFormControlTextarea1\" class=\"control-label\">Description</label>\r\n");
                builder.OpenElement(137, "input");
                builder.AddAttribute(138, "type", "text");
                builder.AddAttribute(139, "class", "form-control");
                builder.AddAttribute(140, "placeholder", "Description");
                builder.AddAttribute(141, "value", BindConverter.FormatValue(objProject.Details));
                builder.AddAttribute(142, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => objProject.Details = value, objProject.Details));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
                builder.AddMarkupContent(143, "<label for=\"Name\" class=\"control-label\">Number of students</label>\r\n");
                builder.OpenElement(144, "input");
                builder.AddAttribute(145, "type", "text");
                builder.AddAttribute(146, "class", "form-control");
                builder.AddAttribute(147, "placeholder", "Number of students");
                builder.AddAttribute(148, "value", BindConverter.FormatValue(objProject.MaxStudents));
                // The int binder parses the typed text into MaxStudents. A value of 0 keeps Save
                // disabled by the check further down.
                builder.AddAttribute(149, "onchange", EventCallback.Factory.CreateBinder(this, (int value) => objProject.MaxStudents = value, objProject.MaxStudents));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
                builder.AddMarkupContent(150, "<br>\r\n<label for=\"isActive\">Activate</label>\r\n");
                builder.OpenElement(151, "input");
                builder.AddAttribute(152, "type", "checkbox");
                builder.AddAttribute(153, "id", "isActive");
                // The checkbox binds IsActive through a bool? binder. The checked attribute
                // reflects its formatted value, and the change event writes it back.
                builder.AddAttribute(154, "value", (object)objProject.IsActive);
                builder.AddAttribute(155, "checked", (object)BindConverter.FormatValue(objProject.IsActive));
                builder.AddAttribute(156, "onchange", EventCallback.Factory.CreateBinder(this, (bool? value) => objProject.IsActive = value, objProject.IsActive));
                builder.SetUpdatesAttributeName("checked");
                builder.CloseElement();
                builder.AddMarkupContent(157, "<br>\r\n");
                // Only null text and a student count of 0 disable Save. Any other count, negative
                // ones included, enables it. For example, a title, a description and 5 give three
                // false conditions, so the enabled button renders. The two branches use different
                // sequence numbers, so switching between them swaps the whole element.
                if (objProject.Title == null || objProject.Details == null || objProject.MaxStudents == 0)
                {
                    builder.OpenElement(158, "button");
                    builder.AddAttribute(159, "class", "btn btn-primary");
                    builder.AddAttribute(160, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveProject));
                    builder.AddAttribute(161, "disabled", true);
                    builder.AddMarkupContent(162, "\r\n                                Save\r\n                            ");
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(163, "button");
                    builder.AddAttribute(164, "class", "btn btn-primary");
                    builder.AddAttribute(165, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveProject));
                    builder.AddMarkupContent(166, "\r\n                                Save\r\n                            ");
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Rendered only while lockPop is true. The header reads Lock Project even when the
            // body offers a release.
            if (lockPop)
            {
                builder.OpenElement(167, "div");
                builder.AddAttribute(168, "class", "modal");
                builder.AddAttribute(169, "tabindex", "-1");
                builder.AddAttribute(170, "style", "display:block");
                builder.AddAttribute(171, "role", "dialog");
                builder.OpenElement(172, "div");
                builder.AddAttribute(173, "class", "modal-dialog");
                builder.OpenElement(174, "div");
                builder.AddAttribute(175, "class", "modal-content");
                builder.OpenElement(176, "div");
                builder.AddAttribute(177, "class", "modal-header");
                builder.AddMarkupContent(178, "<h3 class=\"modal-title\">Lock Project</h3>\r\n");
                builder.OpenElement(179, "button");
                builder.AddAttribute(180, "type", "button");
                builder.AddAttribute(181, "class", "close");
                builder.AddAttribute(182, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClosePopup));
                builder.AddMarkupContent(183, "<span aria-hidden=\"true\">X</span>");
                builder.CloseElement();
                builder.CloseElement();
                // objProject here is the card's own instance, set by LockProject. An unlocked
                // project gets the confirm button and one locked by the viewer gets the release
                // button. A project locked by someone else gets no body, though the card buttons
                // never open the modal for that case.
                if (objProject.isLock == false)
                {
                    builder.AddMarkupContent(184, "<label for=\"exampleFormControlTextarea1\" class=\"control-label\">Confirm Lock</label>\r\n");
                    builder.OpenElement(185, "button");
                    builder.AddAttribute(186, "class", "btn btn-primary");
                    builder.AddAttribute(187, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmLockProject));
                    builder.AddMarkupContent(188, "\r\n                            Lock Project\r\n                        ");
                    builder.CloseElement();
                }
                else if (objProject.UserLockID == CurrentUser.Identity.Name)
                {
                    builder.AddMarkupContent(189, "<label for=\"exampleFormControlTextarea1\" class=\"control-label\">Release Lock</label>\r\n");
                    builder.OpenElement(190, "button");
                    builder.AddAttribute(191, "class", "btn btn-primary");
                    builder.AddAttribute(192, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ReleaseProject));
                    builder.AddMarkupContent(193, "\r\n                            Release Project\r\n                        ");
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// The signed-in user's name is passed to GetProjectAsync. While that call is pending, the
        /// framework renders the page once with projects still null, which shows Loading.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {

            var authState = await authenticationStateTask;
            var user = authState.User;

            projects = await Service.GetProjectAsync(user.Identity.Name);
            CurrentUser = (await authenticationStateTask).User;
        }


        /// <summary>
        /// Both modals' X buttons call this method, and it clears both flags. objProject keeps its
        /// value. For an edit that value is a copy, so the card is unchanged.
        /// </summary>
        void ClosePopup()
        {
            ShowPopup = false;
            lockPop = false;
        }

        /// <summary>
        /// Id 0 is the marker SaveProject uses to choose create over update.
        /// </summary>
        void AddNewProject()
        {
            objProject = new Project.Data.Project.Project();
            objProject.Id = 0;
            ShowPopup = true;
        }
        /// <summary>
        /// The modal is hidden before any await, so the framework can render it closed while the
        /// save is pending. With Id 0 the method creates a new entity. Any other Id, such as an
        /// edited card's Id 7, sends the EditProject copy to UpdateProjectAsync.
        /// </summary>
        async Task SaveProject()
        {
            ShowPopup = false;

            // find out who is saving this project
            var authState = await authenticationStateTask;
            var user = authState.User;




            // Only the listed fields are copied into a fresh entity. OwnerId is always the saving
            // user, never a value from the form, and a new project starts unlocked.
            if (objProject.Id == 0)
            {
                //create a new project
                Project.Data.Project.Project objNewProject = new Project.Data.Project.Project();
                objNewProject.Title = objProject.Title;
                objNewProject.Details = objProject.Details;
                objNewProject.MaxStudents = objProject.MaxStudents;
                objNewProject.IsActive = objProject.IsActive;
                objNewProject.OwnerId = user.Identity.Name;
                objNewProject.isLock = false;

                await Service.CreateProjectAsync(objNewProject);
            }
            else
            {
                // The card's own object is not touched by this update. The reload below is what
                // brings the edited values onto the card.
                await Service.UpdateProjectAsync(objProject);
            }
            // New objects replace the whole list. Any objProject still pointing at an old instance
            // no longer matches a card on screen.
            projects = await Service.GetProjectAsync(user.Identity.Name);
        }

        /// <summary>
        /// objProject is a copy of the fields UpdateProjectAsync saves, so the card keeps its values
        /// until Save, and a form closed with X leaves nothing behind for a later update.
        /// </summary>
        void EditProject(Project.Data.Project.Project project)
        {
            // Debug.WriteLine is compiled only into DEBUG builds, so this line has no effect in
            // release builds.
            System.Diagnostics.Debug.WriteLine("read value =" + ReadMorePopup.ToString());
            objProject = new Project.Data.Project.Project { Id = project.Id, Title = project.Title, Details = project.Details, MaxStudents = project.MaxStudents, IsActive = project.IsActive, isLock = project.isLock, UserLockID = project.UserLockID };
            ShowPopup = true;
        }

        /// <summary>
        /// The card's instance is shared here, not copied. The dialog therefore shows the live
        /// object that later lock or apply calls change.
        /// </summary>
        void ReadProject(Project.Data.Project.Project project)
        {
            System.Diagnostics.Debug.WriteLine("In Readmorepopup ");
            objProject = project;
            ReadMorePopup = true;
            System.Diagnostics.Debug.WriteLine(ReadMorePopup);



        }

        /// <summary>
        /// The order of these two assignments does not matter. The page re-renders only after the
        /// handler returns, and by then both are set.
        /// </summary>
        void LockProject(Project.Data.Project.Project project)
        {
            lockPop = true;
            objProject = project;
        }
        /// <summary>
        /// This changes the card's own instance, so after the re-render the card's button reads
        /// Release Project without any reload. lockPop is cleared only after the update completes,
        /// which keeps the modal open while the call is pending. If the update throws, the modal
        /// stays open and the instance is left marked as locked.
        /// </summary>
        async Task ConfirmLockProject()
        {
            // find out who is locking this project
            var authState = await authenticationStateTask;
            var user = authState.User;

            //update the user
            objProject.UserLockID = user.Identity.Name;
            objProject.isLock = true;

            await Service.UpdateProjectAsync(objProject);
            lockPop = false;



        }
        /// <summary>
        /// Reachable only from the lock modal's release branch, which requires UserLockID to equal
        /// the viewer's name. Clearing both fields on the card's instance makes the card offer Lock
        /// Project again.
        /// </summary>
        async Task ReleaseProject()
        {
            objProject.UserLockID = "";
            objProject.isLock = false;
            System.Diagnostics.Debug.WriteLine("In Realese Project isLock value =" + objProject.isLock.ToString());
            await Service.UpdateProjectAsync(objProject);
            lockPop = false;

        }
        /// <summary>
        /// Neither the dialog nor the list is changed after applying. ReadMorePopup stays true and
        /// projects is not reloaded.
        /// </summary>
        async Task ApplyToProject()
        {
            var authState = await authenticationStateTask;
            var user = authState.User;

            // Membership is the applying user's ProjectId (the key behind Project.Members), saved
            // through UserManager; the project itself is then saved through the same update call.
            var member = await _UserManager.FindByNameAsync(user.Identity.Name);
            member.ProjectId = objProject.Id;
            await _UserManager.UpdateAsync(member);
            await Service.UpdateProjectAsync(objProject);
        }

    }
}
