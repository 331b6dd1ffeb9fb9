/*
 * A Blazor sign-in page at /Account/SignIn, drawn by a hand-written BuildRenderTree inside
 * SigninLayout. The email and password fields write into signInModel. When the form validates,
 * SignInUser checks the password through UserManager. On a match it packs the user id, a fresh
 * user token with purpose SignIn and any returnUrl into one string, protects it with the
 * data-protection purpose SignIn, and does a full page load to /account/signinactual with the
 * result in the t query value. On a failed check it sets showSignInError so the card shows an
 * error line instead, and a second card offers a link to /GoogleLogin.
 */
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Identity;
using SPWA.DataAccess.Data;
using SPWA.LoginFeatures.Account.Shared;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Web;


namespace SPWA.LoginFeatures.Account.Pages
{
	[Layout(typeof(SigninLayout))]
	[Route("/Account/SignIn")]

    public class SignIn: ComponentBase
    {
		/// <summary>
		/// These services are injected by the framework before the component first renders.
		/// </summary>
		[Inject]
		IDataProtectionProvider dataProtectionProvider { get; set; }
		[Inject]
		NavigationManager navigationManager { get; set; }
		[Inject]
		SignInManager<ApplicationUser> signInManager { get; set; }
		[Inject]
		UserManager<ApplicationUser> userManager { get; set; }
		/// <summary>
		/// The EditForm's model and the target of both fields' ValueChanged callbacks; it lives as
		/// long as the component, so typed values persist across re-renders.
		/// </summary>
		private SignInModel signInModel = new SignInModel();
		/// <summary>
		/// Set by SignInUser: true after a failed check, false on success; read on each render to
		/// show or hide the error line.
		/// </summary>
		private bool showSignInError = false;

		/// <summary>
		/// Each literal number is the sequence number for that call site, which the renderer uses
		/// to match frames between renders. Each must stay a fixed constant and unique within this
		/// method, which is why the error paragraph carries 128 rather than reusing a number from 0
		/// to 127.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "mat-layout-grid");
			builder.AddMarkupContent(2, "\r\n        ");
			builder.OpenElement(3, "div");
			builder.AddAttribute(4, "class", "mat-layout-grid-inner");
			builder.AddMarkupContent(5, "\r\n            ");
			builder.OpenElement(6, "div");
			builder.AddAttribute(7, "class", "mat-layout-grid-cell");
			builder.AddMarkupContent(8, "\r\n                ");
			builder.OpenComponent<MatCard>(9);
			builder.AddAttribute(10, "ChildContent", (RenderFragment)(cardBuilder =>
			{
				cardBuilder.AddMarkupContent(11, "\r\n                    ");
				cardBuilder.AddMarkupContent(12, "<div class=\"logo\">\r\n                        <img src=\"~/Images/VELDEZO_VIP.png\" style=\"width:100px;\"><br>VELDEZO Senior Web App\r\n                        <br>\r\n                        <h4>Sign in</h4>\r\n\r\n                    </div>\r\n                    ");
				cardBuilder.OpenComponent<EditForm>(13);
				cardBuilder.AddAttribute(14, "Model", signInModel);
				// An EventCallback created with this component as receiver re-renders the
				// component after SignInUser finishes, which is what makes a changed
				// showSignInError appear.
				cardBuilder.AddAttribute(15, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, SignInUser));
				// The form content receives the EditContext as context; DataAnnotationsValidator
				// applies SignInModel's [Required] rules to it, and ValidationSummary lists their
				// messages.
				cardBuilder.AddAttribute(16, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
				{
					formBuilder.AddMarkupContent(17, "\r\n                        ");
					formBuilder.OpenComponent<DataAnnotationsValidator>(18);
					formBuilder.CloseComponent();
					formBuilder.AddMarkupContent(19, "\r\n                        ");
					formBuilder.OpenComponent<ValidationSummary>(20);
					formBuilder.CloseComponent();
					formBuilder.AddMarkupContent(21, "\r\n                        ");
					formBuilder.OpenElement(22, "fieldset");
					formBuilder.AddMarkupContent(23, "\r\n                            ");
					formBuilder.OpenElement(24, "div");
					formBuilder.AddAttribute(25, "class", "form-group");
					formBuilder.AddMarkupContent(26, "\r\n                                ");
					formBuilder.OpenComponent<MatTextField>(27);
					formBuilder.AddAttribute(28, "Label", "User Email");
					formBuilder.AddAttribute(29, "Icon", "person");
					formBuilder.AddAttribute(30, "IconTrailing", true);
					formBuilder.AddAttribute(31, "FullWidth", true);
					formBuilder.AddAttribute(32, "Required", true);
					// Value, ValueChanged and ValueExpression together form a two-way binding:
					// typing updates signInModel.Email, and the expression identifies the field
					// for validation.
					formBuilder.AddAttribute(33, "Value", signInModel.Email);
					formBuilder.AddAttribute(34, "ValueChanged", EventCallback.Factory.Create<string>(this, value => signInModel.Email = value));
					formBuilder.AddAttribute(35, "ValueExpression", (Expression<Func<string>>)(() => signInModel.Email));
					formBuilder.CloseComponent();
					formBuilder.AddMarkupContent(36, "\r\n                            ");
					formBuilder.CloseElement();
					formBuilder.AddMarkupContent(37, "\r\n                            ");
					formBuilder.OpenElement(38, "div");
					formBuilder.AddAttribute(39, "class", "form-group");
					formBuilder.AddMarkupContent(40, "\r\n                                ");
					formBuilder.OpenComponent<MatTextField>(41);
					formBuilder.AddAttribute(42, "Label", "Password");
					formBuilder.AddAttribute(43, "Icon", "lock_outline");
					formBuilder.AddAttribute(44, "IconTrailing", true);
					formBuilder.AddAttribute(45, "FullWidth", true);
					formBuilder.AddAttribute(46, "Required", true);
					formBuilder.AddAttribute(47, "Type", "password");
					// The same binding for Password; Type password masks the input.
					formBuilder.AddAttribute(48, "Value", signInModel.Password);
					formBuilder.AddAttribute(49, "ValueChanged", EventCallback.Factory.Create<string>(this, value => signInModel.Password = value));
					formBuilder.AddAttribute(50, "ValueExpression", (Expression<Func<string>>)(() => signInModel.Password));
					formBuilder.CloseComponent();
					formBuilder.AddMarkupContent(51, "\r\n                            ");
					formBuilder.CloseElement();
					formBuilder.AddMarkupContent(52, "\r\n                            ");
					formBuilder.OpenElement(53, "div");
					formBuilder.AddAttribute(54, "class", "form-group");
					formBuilder.AddMarkupContent(55, "\r\n                                ");
					formBuilder.OpenComponent<MatButton>(56);
					formBuilder.AddAttribute(57, "class", "float-none");
					// The button does not submit the form, so it runs the form's validation itself.
					formBuilder.AddAttribute(58, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => { if (context.Validate()) await SignInUser(); }));
					formBuilder.AddAttribute(59, "Raised", true);
					formBuilder.AddAttribute(60, "ChildContent", (RenderFragment)(buttonBuilder =>
					{
						buttonBuilder.AddContent(61, "Login");
					}));
					formBuilder.CloseComponent();
					formBuilder.AddMarkupContent(62, "\r\n                            ");
					formBuilder.CloseElement();
					formBuilder.AddMarkupContent(63, "\r\n                            <hr>\r\n                            ");
					formBuilder.OpenComponent<NavLink>(64);
					// Link to the registration page at /account/Register.
					formBuilder.AddAttribute(65, "href", "/account/Register");
					formBuilder.AddAttribute(66, "ChildContent", (RenderFragment)(linkBuilder =>
					{
						linkBuilder.AddMarkupContent(67, "\r\n                                ");
						linkBuilder.AddMarkupContent(68, "<h6 class=\"font-weight-normal text-center\">Create account</h6>\r\n                            ");
					}));
					formBuilder.CloseComponent();
					formBuilder.AddMarkupContent(69, "\r\n                        ");
					formBuilder.CloseElement();
					formBuilder.AddMarkupContent(70, "\r\n                    ");
				}));
				cardBuilder.CloseComponent();
				cardBuilder.AddMarkupContent(71, "\r\n                ");
				// Checked on every render of the card, so the paragraph appears after a failed
				// SignInUser and is hidden again once a later check succeeds.
				if (showSignInError)
				{
					cardBuilder.AddMarkupContent(128, "<p class=\"text-danger\" style=\"color:red\">Invalid email or password.</p>\r\n                ");
				}
			}));
			builder.CloseComponent();
			builder.AddMarkupContent(72, "\r\n                ");
			// A collapsible Forgot Password? panel holding its own email field and Submit button.
			builder.OpenComponent<MatAccordion>(73);
			builder.AddAttribute(74, "ChildContent", (RenderFragment)(accordionBuilder =>
			{
				accordionBuilder.AddMarkupContent(75, "\r\n                    ");
				accordionBuilder.OpenComponent<MatExpansionPanel>(76);
				accordionBuilder.AddAttribute(77, "ChildContent", (RenderFragment)(panelBuilder =>
				{
					panelBuilder.AddMarkupContent(78, "\r\n                        ");
					panelBuilder.OpenComponent<MatExpansionPanelSummary>(79);
					panelBuilder.AddAttribute(80, "ChildContent", (RenderFragment)(summaryBuilder =>
					{
						summaryBuilder.AddMarkupContent(81, "\r\n                            ");
						summaryBuilder.OpenComponent<MatExpansionPanelHeader>(82);
						summaryBuilder.AddAttribute(83, "ChildContent", (RenderFragment)(headerBuilder =>
						{
							headerBuilder.AddContent(84, "Forgot Password?");
						}));
						summaryBuilder.CloseComponent();
						summaryBuilder.AddMarkupContent(85, "\r\n                            ");
						summaryBuilder.OpenComponent<MatExpansionPanelSubHeader>(86);
						summaryBuilder.CloseComponent();
						summaryBuilder.AddMarkupContent(87, "\r\n                        ");
					}));
					panelBuilder.CloseComponent();
					panelBuilder.AddMarkupContent(88, "\r\n                        ");
					panelBuilder.OpenComponent<MatExpansionPanelDetails>(89);
					panelBuilder.AddAttribute(90, "ChildContent", (RenderFragment)(detailsBuilder =>
					{
						detailsBuilder.AddMarkupContent(91, "\r\n                            ");
						detailsBuilder.OpenElement(92, "div");
						detailsBuilder.AddAttribute(93, "class", "form-group");
						detailsBuilder.AddMarkupContent(94, "\r\n                                ");
						detailsBuilder.OpenComponent<MatTextField>(95);
						detailsBuilder.AddAttribute(96, "Label", "Email");
						detailsBuilder.AddAttribute(97, "Icon", "mail_outline");
						detailsBuilder.AddAttribute(98, "IconTrailing", true);
						detailsBuilder.AddAttribute(99, "FullWidth", true);
						detailsBuilder.AddAttribute(100, "Required", true);
						detailsBuilder.CloseComponent();
						detailsBuilder.AddMarkupContent(101, "\r\n                            ");
						detailsBuilder.CloseElement();
						detailsBuilder.AddMarkupContent(102, "\r\n                            ");
						detailsBuilder.OpenElement(103, "div");
						detailsBuilder.AddAttribute(104, "class", "form-group");
						detailsBuilder.AddMarkupContent(105, "\r\n                                ");
						detailsBuilder.OpenComponent<MatButton>(106);
						detailsBuilder.AddAttribute(107, "class", "float-right");
						detailsBuilder.AddAttribute(108, "Raised", true);
						detailsBuilder.AddAttribute(109, "ChildContent", (RenderFragment)(buttonBuilder =>
						{
							buttonBuilder.AddContent(110, "Submit");
						}));
						detailsBuilder.CloseComponent();
						detailsBuilder.AddMarkupContent(111, "\r\n                            ");
						detailsBuilder.CloseElement();
						detailsBuilder.AddMarkupContent(112, "\r\n                        ");
					}));
					panelBuilder.CloseComponent();
					panelBuilder.AddMarkupContent(113, "\r\n                    ");
				}));
				accordionBuilder.CloseComponent();
				accordionBuilder.AddMarkupContent(114, "\r\n                ");
			}));
			builder.CloseComponent();
			builder.AddMarkupContent(115, "\r\n            ");
			builder.CloseElement();
			builder.AddMarkupContent(116, "\r\n            ");
			builder.OpenElement(117, "div");
			builder.AddAttribute(118, "class", "mat-layout-grid-cell");
			builder.AddMarkupContent(119, "\r\n                ");
			builder.OpenComponent<MatCard>(120);
			builder.AddAttribute(121, "ChildContent", (RenderFragment)(cardBuilder =>
			{
				cardBuilder.AddMarkupContent(122, "\r\n                    ");
				cardBuilder.AddMarkupContent(123, "<div class=\"logo\">\r\n                        <img src=\"~/Images/VELDEZO_VIP.png\" style=\"width:100px;\"><br>VELDEZO Senior Web App\r\n                        <br>\r\n                        <h4>Sign in With Veldezo Email</h4>\r\n\r\n                    </div>\r\n\r\n\r\n                    ");
				// A plain anchor rather than a NavLink; target _top makes the browser load
				// /GoogleLogin in the top-level window as an ordinary request.
				cardBuilder.AddMarkupContent(124, "<fieldset alingn=\"center\">\r\n\r\n                        \r\n                        <a class=\"ml-md-auto btn btn-primary\" align=\"center\" href=\"/GoogleLogin\" target=\"_top\">VELDEZO Login</a>\r\n\r\n                        <hr>\r\n                       \r\n\r\n                    </fieldset>\r\n\r\n                ");
			}));
			builder.CloseComponent();
			builder.AddMarkupContent(125, "\r\n            ");
			builder.CloseElement();
			builder.AddMarkupContent(126, "\r\n\r\n           \r\n\r\n        ");
			builder.CloseElement();
			builder.AddMarkupContent(127, "\r\n    ");
			builder.CloseElement();
		}

		/// <summary>
		/// Its effect is either a navigation or a flag. With user id 42, token T and returnUrl
		/// /orders, the string before protection is 42|T|/orders; with no returnUrl it is 42|T.
		/// </summary>
		private async Task SignInUser()
		{

			// FindByEmailAsync gives null for an unknown email, and that case falls into the same
			// error as a wrong password, so the page does not show which of the two failed.
			var user = await userManager.FindByEmailAsync(signInModel.Email);



			if (user != null && await userManager.CheckPasswordAsync(user, signInModel.Password))
			{
				showSignInError = false;
				// A user token from the default token provider with purpose SignIn; whoever checks
				// it must use the same provider and purpose, for example with
				// VerifyUserTokenAsync.
				string token = await userManager.GenerateUserTokenAsync(user, TokenOptions.DefaultProvider, "SignIn");
				var data = $"{user.Id}|{token}";




				// navigationManager.Uri is absolute, so new Uri accepts it. ParseQueryString
				// URL-decodes the query, and Get returns null when returnUrl is absent, which the
				// check below treats like a blank value.
				var returnUrl = HttpUtility.ParseQueryString(new Uri(navigationManager.Uri).Query).Get("returnUrl");
				if (!string.IsNullOrWhiteSpace(returnUrl))
				{
					// The return URL is joined as a third |-separated part only when it is
					// present.
					data += "|" + returnUrl;
				}

				// Only a protector made with the same purpose string from the same key ring can
				// unprotect the result.
				var protector = dataProtectionProvider.CreateProtector("SignIn");
				// Protect returns base64url text, so it can go into the query string without
				// further escaping.
				var pdata = protector.Protect(data);



				// forceLoad true makes the browser issue a real HTTP request to the server instead
				// of navigating client-side inside the circuit.
				navigationManager.NavigateTo($"/account/signinactual?t={pdata}", true);
			}
			else
			{
				showSignInError = true;
			}

		}

		/// <summary>
		/// Both fields are [Required], so null, empty or whitespace-only values fail and
		/// ValidationSummary shows the messages. In that case neither the form's submit nor the
		/// Login button calls SignInUser.
		/// </summary>
		public class SignInModel
		{
			[Required]
			public string Email { get; set; }
			[Required]
			public string Password { get; set; }
		}

	}
}
