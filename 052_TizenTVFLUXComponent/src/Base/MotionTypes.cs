/*
 * Names the motion kinds a component can use. Undefined is listed first, so it is the value of any
 * MotionTypes field that is never set.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The motions of the components.</summary>
    public enum MotionTypes
    {
        Undefined,
        Basic_01,
        FadeIn_01,
        FadeIn_02,
        FadeIn_03,
        FadeOut_01,
        FadeOut_02,
        FadeOut_03,
        Appear_01,
        Disappear_01,
        Scroll_01,
        FocusIn_01
    }
}
