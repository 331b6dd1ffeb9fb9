// Stand-in for MatBlazor's BaseMatMenu and MatMenu: a menu that stays hidden until OpenAsync, and closes again
// when one of its items is clicked.
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MatBlazor
{
    /// <summary>
    /// A click anywhere inside the open menu, not only on an item, closes it; TargetForwardRef is
    /// accepted but never read.
    /// </summary>
    public class BaseMatMenu : ComponentBase
    {
        [Parameter] public ForwardRef TargetForwardRef { get; set; }
        [Parameter] public string Style { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        public bool IsOpen { get; private set; }

        public Task OpenAsync()
        {
            IsOpen = true;
            return InvokeAsync(StateHasChanged);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!IsOpen)
            {
                return;
            }
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mat-menu");
            builder.AddAttribute(2, "style", Style);
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create(this, () => IsOpen = false));
            builder.AddContent(4, ChildContent);
            builder.CloseElement();
        }
    }

    public class MatMenu : BaseMatMenu
    {
    }
}
