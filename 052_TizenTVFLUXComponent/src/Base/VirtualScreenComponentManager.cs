using System;
using System.Collections.Generic;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// What the virtual screen components share: the virtual screen states they were given (a named state is shown
    /// in sync with the rendering: its geometry changes wait for the frame that draws them), whether the frame-rendered
    /// callback is registered, the virtual screen to focus when the frame is rendered and the animation that moves
    /// the screens.
    /// </summary>
    internal class VirtualScreenComponentManager
    {
        private static VirtualScreenComponentManager instance;
        private readonly HashSet<string> stateNames = new HashSet<string>();

        private VirtualScreenComponentManager()
        {
        }

        internal static VirtualScreenComponentManager Instance => instance ??= new VirtualScreenComponentManager();

        /// <summary>Whether the frame-rendered callback is registered (one for all the components).</summary>
        internal bool RenderCallbackRegistered { get; set; }

        /// <summary>The virtual screen to focus at the next rendered frame (0: none).</summary>
        internal int FocusedVirtualScreenID { get; set; }

        /// <summary>The animation moving the virtual screens, while one plays.</summary>
        internal Animation animation;

        /// <summary>Records a component's virtual screen state (an empty one is no state).</summary>
        internal void AddStateName(string stateName)
        {
            if (!string.IsNullOrEmpty(stateName))
            {
                stateNames.Add(stateName);
            }
        }

        /// <summary>Whether a state is shown in sync with the rendering: it is a recorded state.</summary>
        internal bool IsSyncState(string stateName)
        {
            return !string.IsNullOrEmpty(stateName) && stateNames.Contains(stateName);
        }
    }
}
