/*
 * Renders the /fetchdata page as three raw HTML blocks: a heading, an intro paragraph and a large,
 * fixed project-detail page held in a static string. That string is built once, when the class is
 * first initialized. Fixed lines are joined with CRLF, and rows from StudentRow for five
 * hard-coded students are spliced in. BuildRenderTree emits all three blocks on every render and
 * reads no component state. OnInitializedAsync asks the injected WeatherForecastService for
 * forecasts starting at the current time and stores the result in a field.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using SPWA.Data;

namespace SPWA.Pages
{
    /// <summary>
    /// The Blazor router matches the /fetchdata path to this component. Because the class derives
    /// from ComponentBase directly, all of its output comes from the hand-written BuildRenderTree
    /// below.
    /// </summary>
    [Route("/fetchdata")]
    public class FetchData : ComponentBase
    {
        /// <summary>
        /// The DI container fills this property before any lifecycle method runs, so
        /// OnInitializedAsync can call it without a null check. WeatherForecastService must be
        /// registered in the container, or creating the component fails.
        /// </summary>
        [Inject] private WeatherForecastService ForecastService { get; set; }
        /// <summary>
        /// Holds the array returned by the service. It stays null until the awaited call in
        /// OnInitializedAsync completes, including during any render that happens while that call
        /// is still pending.
        /// </summary>
        private WeatherForecast[] forecasts;

        /// <summary>
        /// As a static readonly field, this is built once and shared by every instance and every
        /// render. string.Join puts CRLF only between elements, not after the last one. That is why
        /// "\r\n" is appended after the first block; without it, the first student row would start
        /// on the same line as that block's trailing whitespace entry. Each StudentRow result
        /// already ends in CRLF, so the closing block starts on a fresh line, and it ends at the
        /// final &lt;/div&gt; with no newline. The ng-* attributes are emitted as plain attribute
        /// text, and Blazor evaluates none of them.
        /// </summary>
        private static readonly string ProjectMarkup =
            string.Join("\r\n", new[]
            {
                "<div ui-view class=\"ng-scope\">",
                "    <div class=\"row team-project ng-scope\">",
                "",
                "        <div class=\"col-sm-9 project-second-section-middle\">",
                "            <div class=\"col-sm-12 detailed-project-info\">",
                "                <center>",
                "                    <h2 class=\"proj-status ng-hide\" ng-hide=\"(vm.data.status == 'Active')\">",
                "",
                "                        <strong>This Project is Currently Inactive</strong>",
                "                    </h2>",
                "                </center>",
                "                <hr>",
                "                <h2 class=\"proj-title-teams-detail\">",
                "",
                "                    <strong class=\"ng-binding\">CIS - ASL: American Sign Language Training System with Gesture Recognition Ver 1.0</strong>",
                "                </h2>",
                "                <hr>",
                "                ",
                "                <h4>About this project</h4>",
                "                ",
                "                <pre class=\"proj-description\" style=\"border:white;background-color:#FFFFFF;white-space:pre-line\">                        ",
                "",
                "                <div ng-bind-html=\"vm.data.description\" class=\"ng-binding\">",
                "                <div>",
                "                    Virtual and augmented reality is becoming pervasive in our day to day lives.&nbsp; One particularly important application&nbsp; is Training. We are proposing an American Sign Language training system with gesture recognition using HTC Vive head-mounted displays. We will provide equipment for the students involved in this project. We expect the first phase to handle the alphabet and some basic language. We expect this project to continue, if possible, for many semesters.&nbsp;",
                "                </div>",
                "                <div><br></div>",
                "                <div>Product Principals: Dana Whitfield, Lee T. Hartman&nbsp;</div>",
                "                <div><br></div>",
                "                </div>",
                "                    </pre>",
                "                ",
                "                <p class=\"ng-binding\">",
                "                    <label>Skills required:</label>",
                "                    programming,",
                "                </p>",
                "                <p class=\"ng-binding\">",
                "                    <label>Semester:</label>",
                "                    Spring 2019",
                "                </p>",
                "                ",
                "                ",
                "                <p></p>",
                "            </div>",
                "        </div>",
                "",
                "        <div class=\"col-md-3 sidebar-container\">",
                "            <div class=\"col-md-12\" id=\"discover_more\">",
                "                <h4>Discover More</h4>",
                "                ",
                "                <hr>",
                "                <h4>Project Owners</h4>",
                "                <div ng-init=\"ownerLimit = 5\">",
                "                    <table class=\"table student-list\">",
                "                        <tbody>",
                "                            ",
                "                            <tr style=\"padding:2px;\" class=\"ng-scope\">",
                "                                <td style=\"padding:2px; vertical-align: middle;\">",
                "                                    <a ng-click=\"vm.redirect2(projowners[1])\" class=\"person_hover ng-binding\">Dana Whitfield</a>",
                "                                </td>",
                "                                <td style=\"width:50px;\">",
                "                                    <a href=\"/#/sendmessage/dwhitfield@university.example/0/1\">",
                "                                    </a>",
                "                                </td>",
                "                            </tr>",
                "                        </tbody>",
                "                    </table>",
                "                    ",
                "                </div>",
                "                <h4>Faculty</h4>",
                "                <div ng-init=\"facultyLimit = 5\">",
                "                    <table class=\"table student-list\">",
                "                        <tbody>",
                "                            ",
                "                        </tbody>",
                "                    </table>",
                "                </div>",
                "",
                "                <h4>Mentor</h4>",
                "                <div ng-init=\"mentorLimit = 5\">",
                "                    <table class=\"table student-list\">",
                "                        <tbody>",
                "                            ",
                "                        </tbody>",
                "                    </table>",
                "                </div>",
                "",
                "",
                "                <h4>Students</h4>",
                "                <p class=\"ng-binding\">Currently enrolled: 5 student(s)</p>",
                "                <p class=\"ng-binding\">Maximum capacity: 5 student(s)</p>",
                "",
                "                <div ng-init=\"personLimit = 5\">",
                "                    <table class=\"table student-list\">",
                "                        <tbody>",
                "                            ",
                "                            "
            }) + "\r\n"
            + StudentRow("Sam Porter", "sporter@university.example")
            + StudentRow("Chris B Lane", "clane@university.example")
            + StudentRow("Riley K Dunn", "rdunn@university.example")
            + StudentRow("Jordan M Ellis", "jellis@university.example")
            + StudentRow("Taylor Brooks", "tbrooks@university.example")
            + string.Join("\r\n", new[]
            {
                "                        </tbody>",
                "                    </table>",
                "                </div>",
                "",
                "                ",
                "",
                "            </div>",
                "            <div class=\"sidebar-bottom-wrap\">",
                "",
                "                <div class=\"col-sm-12\">",
                "                    <hr>",
                "                    <h4>Options</h4>",
                "                </div>",
                "",
                "                ",
                "                <div class=\"btn btn-primary ng-scope ng-hide\" ng-click=\"vm.applyForProject()\" ng-hide=\"!vm.applicable || vm.profile.userType == 'Pi/CoPi' || vm.profile.userType == 'Staff/Faculty'\" ng-if=\"!vm.already_joined\">",
                "                    <strong>Apply</strong>",
                "                </div>",
                "                <div class=\"btn btn-primary ng-scope ng-hide\" ng-click=\"vm.applyForProject()\" ng-show=\" vm.profile.userType == 'Pi/CoPi' || vm.profile.userType == 'Staff/Faculty'\" ng-if=\"!vm.already_joined\">",
                "                    <strong>Join</strong>",
                "                </div>",
                "                ",
                "",
                "                <div class=\"btn btn-primary ng-hide\" ng-click=\"vm.editProject()\" ng-show=\" vm.profile.userType == 'Pi/CoPi' || vm.profile.userType == 'Staff/Faculty'\">",
                "                    <strong>Edit</strong>",
                "                </div>",
                "",
                "                <div class=\"btn btn-primary ng-hide\" ng-click=\"vm.deleteProject()\" ng-show=\" vm.profile.userType == 'Pi/CoPi' || vm.profile.userType == 'Staff/Faculty'\">",
                "                    <strong>Delete</strong>",
                "                </div>",
                "            </div>",
                "        </div>",
                "    </div>",
                "</div>"
            });

        /// <summary>
        /// Returns one eight-line table row for a single student, with CRLF after every line
        /// including the last, so calls can be concatenated directly. The name becomes the link
        /// text of the first cell. The email is placed in the message link's path, between the
        /// /sendmessage/ segment and the /0/1 suffix. Neither value is changed before it is
        /// inserted. Because the rows are written out in advance, every copy carries the same
        /// ng-repeat attribute text.
        /// </summary>
        private static string StudentRow(string name, string email)
        {
            // For example, StudentRow("A", "b") yields a row whose first cell shows A and whose
            // envelope link points at /#/sendmessage/b/0/1, followed by one trailing CRLF.
            return string.Join("\r\n", new[]
            {
                "                            <tr ng-repeat=\"student in vm.data.members_detailed | limitTo: personLimit track by $index\" style=\"padding:2px;\" class=\"ng-scope\">",
                "                                <td style=\"padding:2px; vertical-align: middle;\"><a ng-click=\"vm.redirect($index)\" class=\"person_hover ng-binding\">" + name + "</a></td>",
                "                                <td style=\"width:50px;\">",
                "                                    <a href=\"/#/sendmessage/" + email + "/0/1\">",
                "                                        <i class=\"fa fa-envelope-o fa-lg ng-hide\" ng-show=\" vm.profile.userType == 'Pi/CoPi' || vm.profile.userType == 'Staff/Faculty'\" aria-hidden=\"true\" style=\"display: inline;\"></i>",
                "                                    </a>",
                "                                </td>",
                "                            </tr>"
            }) + "\r\n";
        }

        /// <summary>
        /// The framework calls this on every render. The output never varies, because it uses only
        /// constant strings and the static ProjectMarkup.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // AddMarkupContent inserts its string as raw HTML rather than encoded text, so the
            // tags become real elements. The sequence numbers 0, 1 and 2 are fixed literals, which
            // lets the renderer's diff match each frame to the same block on every render.
            builder.AddMarkupContent(0, "<h1>Weather forecast</h1>\r\n\r\n");
            // The trailing CRLFs add only whitespace between this paragraph and the project markup
            // that follows.
            builder.AddMarkupContent(1, "<p>This component demonstrates fetching data from a service.</p>\r\n\r\n\r\n\r\n\r\n\r\n");
            // The whole project page goes in as a single markup frame. A change to ProjectMarkup
            // therefore appears as one block, and the renderer does not track its inner elements
            // individually.
            builder.AddMarkupContent(2, ProjectMarkup);
        }

        /// <summary>
        /// ComponentBase runs this once, after parameters are set. If the returned task is still
        /// pending, the component renders once before it completes and again when it finishes.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Passes the current local time of the process running the component as the start
            // point for the forecasts. If the service call throws, the exception propagates out of
            // this lifecycle method, and forecasts keeps its previous value.
            forecasts = await ForecastService.GetForecastAsync(DateTime.Now);
        }
    }
}
