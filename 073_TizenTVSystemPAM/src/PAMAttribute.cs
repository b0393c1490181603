using System.Collections.Generic;
using Tizen.NUI;

namespace Tizen.TV.System.PAM
{
    /// <summary>
    /// set-up of a PlaneAbstractionManager
    /// </summary>
    public class PAMAttribute
    {
        /// <summary>
        /// planes the manager may use; null for all
        /// </summary>
        public List<PAMResource> resources;
        /// <summary>
        /// window the picture is drawn on
        /// </summary>
        public Window window;

        public PAMAttribute(List<PAMResource> resources, bool useTransition, Window window)
        {
            this.resources = resources;
            UseTransition = useTransition;
            this.window = window;
        }

        /// <summary>
        /// whether a new picture fades in over the one shown
        /// </summary>
        public bool UseTransition { get; set; }
    }
}
