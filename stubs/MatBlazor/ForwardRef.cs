// Stand-in for MatBlazor's ForwardRef: carries the element a MatButton rendered (RefBack) to a
// MatMenu anchored on it (TargetForwardRef).
using Microsoft.AspNetCore.Components;

namespace MatBlazor
{
    public class ForwardRef
    {
        public ElementReference Current { get; set; }
    }
}
