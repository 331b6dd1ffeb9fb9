/*
 * Builds a fixed grid cell by hand with the render-tree builder API: a MatCard whose content area
 * shows a headline, a subtitle and a body paragraph, and whose actions area holds a raised "GO"
 * button and a NavLink to /evalques_po. Nested RenderFragment lambdas supply each component's
 * ChildContent. The three text blocks share one static helper that wraps each in its own region.
 */
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace SPWA.Shared
{
    public class EvalCard_PO : ComponentBase
    {
        /// <summary>
        /// Sequence numbers are fixed literals that rise through the method; the renderer diffs by
        /// them, so each number must stay tied to its place in the code rather than be computed at
        /// run time.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mat-layout-grid-cell");
            builder.OpenComponent<MatCard>(2);
            builder.AddAttribute(3, "class", "mat-card-poevaluation");
            // Each nested lambda receives its own builder, and MatCard invokes it when it renders
            // its ChildContent.
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MatCardContent>(5);
                card.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
                {
                    AddTextComponent<MatHeadline6>(content, 7, null, "Performance Evaluation");
                    AddTextComponent<MatSubtitle2>(content, 8, null, "Product Owner");
                    AddTextComponent<MatBody2>(content, 9, "mat-card-text",
                        "This form would help me evaluate the performance of our product owners. Please provide feedback to the best of your knowledge.");
                }));
                card.CloseComponent();

                card.OpenComponent<MatCardActions>(10);
                card.AddAttribute(11, "ChildContent", (RenderFragment)(actions =>
                {
                    actions.OpenComponent<MatButton>(12);
                    actions.AddAttribute(13, "Raised", true);
                    actions.AddAttribute(14, "ChildContent", (RenderFragment)(button => button.AddContent(15, "GO")));
                    actions.CloseComponent();

                    actions.OpenComponent<NavLink>(16);
                    actions.AddAttribute(17, "href", "/evalques_po");
                    actions.AddAttribute(18, "ChildContent", (RenderFragment)(link => link.AddContent(19, "Evalaluate Product Owner")));
                    actions.CloseComponent();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// OpenRegion gives the helper a separate sequence scope, so its internal numbers 0 to 3
        /// cannot clash with the caller's; each call is positioned by the caller's sequence (7, 8
        /// or 9).
        /// </summary>
        private static void AddTextComponent<TComponent>(RenderTreeBuilder builder, int sequence, string cssClass, string text)
            where TComponent : IComponent
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TComponent>(0);
            // A null cssClass, as for the headline and subtitle, emits no class attribute; leaving
            // sequence 1 unused is allowed because numbers need only increase.
            if (cssClass != null)
            {
                builder.AddAttribute(1, "class", cssClass);
            }
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(inner => inner.AddContent(3, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
