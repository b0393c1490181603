// Stand-in for the OS UI toolkit (Tizen.NUI.Binding): what a data template is made from, the function that makes its content.
using System;

namespace Tizen.NUI.Binding
{
    public interface IDataTemplate
    {
        Func<object> LoadTemplate { get; set; }
    }
}
