/*
 * Supplies fixed attributes for a pin popup: a body text style name, empty body text attributes,
 * and the enlarge and high contrast flags copied from the call.
 */
namespace Tizen.TV.NUI
{
    internal class FlexPinPopupStyle : Style
    {
        private static FlexPinPopupStyle instance;

        public static FlexPinPopupStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FlexPinPopupStyle();
                }
                return instance;
            }
        }

        /// <summary>
        /// The style name, size and enlarge type are not read, so any style string yields
        /// attributes and this never returns null.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            TNLog.D("GetAttr   ++++++++++++++++++++++++");
            FlexPinPopup.Attributes attr = new FlexPinPopup.Attributes();

            attr.textStyle = "R_BLACKTEXT_BODY1";
            attr.BodyAttributes = new TextAttributes();
            attr.enlargeState = enlargeState;
            attr.highContrastState = highContrastState;
            return attr;
        }
    }
}
