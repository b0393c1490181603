// Stand-in for the OS UI toolkit (Tizen.NUI): the factory of visuals and their shaders (nothing is drawn, so no shader is made).
namespace Tizen.NUI
{
    public class VisualFactory
    {
        public static VisualFactory Instance { get; } = new VisualFactory();

        /// <summary>Has the shaders made ahead of use (none here).</summary>
        public void UsePreCompiledShader()
        {
        }
    }
}
