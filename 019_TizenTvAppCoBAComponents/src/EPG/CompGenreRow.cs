/*
 * Defines the EPG row component: it holds one CompGenreRowElement for its layout JSON and a
 * control whose CompGenreRowCache names the genre layer as its only child.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.EPG
{
    /// <summary>
    /// Dynamic component for EPG Genre Row
    /// </summary>
    class CompGenreRow : Component
    {
        public static readonly string CLASS_ID = "s/epg.row";

        public CompGenreRow(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.Debug($"CompGenreRow Constructor");

            Elements = new CompGenreRowElement[1] { new CompGenreRowElement(this) };
            CurrentElement = Elements[0];

            // The cache always lists just CompGenreLayer, so this row always holds that one layer.
            m_control = new ComponentControl(this, new CompGenreRowCache(this));
        }

        /// <summary>
        /// Factory registers this delegate under CLASS_ID; `new` hides the base static Alloc.
        /// </summary>
        public new static Component Alloc(Component parent, string instanceId)
        {
            return new CompGenreRow(parent, instanceId);
        }
    }
}
