/*
 * Holds the parts and button handling shared by the popup presets. The constructor builds a
 * centered frame root at "1", a nine-patch background image at "1-1", and a vertical info area at
 * "1-2" with a title at "1-2-1" and a hidden multi-line message at "1-2-2". Subclasses add Custom
 * and ButtonLayout and override UpdateButtonProperties. CreateButton then makes each button, lets
 * the override place and register it, themes it and stores it. DestroyButton and Destroy undo this
 * work through the name-to-path and path-to-element dictionaries.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.NUI.Accessibility;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Popup Preset Base (PopupPresetBase).
    /// </summary>
    public class PopupPresetBase : PresetBase
    {
        /// <summary>
        /// Popup Preset Base (PopupPresetBase).
        /// </summary>
        public PopupPresetBase() : base()
        {
            Initialize();
        }//End of Constructor

        /// <summary>
        /// Button lists. (not NUI object)
        /// </summary>
        public List<ButtonBasicText> ButtonList { get; set; } = new List<ButtonBasicText>();

        /// <summary>
        /// Each of these fields holds one part of the tree for subclasses to reach, and Destroy
        /// sets all of them to null.
        /// </summary>
        internal TextBox Title;
        internal TextBox Message;
        internal Layout Custom;
        internal Layout ButtonLayout;
        internal ImageBox Background;
        internal Layout InfoArea;
        internal Layout RootLayout;


        /// <summary>
        /// The caller chooses index and it is passed on unchanged; the override turns it into a
        /// path and the name "Button{index}", which DestroyButton later looks up.
        /// </summary>
        internal void CreateButton(int index)
        {
            ButtonBasicText button = new ButtonBasicText("C_ButtonBasicText_02");

            // Placement and registration come from the subclass; the base version does nothing, so
            // a button made here without an override gets no path.
            UpdateButtonProperties(button, index);

            button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane2100"; // CP_Plane2100
            UIPlate BGPlane = button.GetElement("Background") as UIPlate;
            // The stroke color is set only when the button's "Background" element is a UIPlate.
            if (BGPlane != null)
            {
                BGPlane.ThemeColor["BackgroundStrokeColor"].ColorChip = "CC_Basic115"; // CC_Basic115
            }

            ButtonList.Add(button);

            // The button stays in ButtonList even when there is no button layout to add it to.
            if (ButtonLayout != null)
            {
                ButtonLayout.Add(button);
            }

        } // End of CreateButton

        /// <summary>
        /// This is an empty hook; overrides size the button and register it through
        /// AddToPopupElementTree.
        /// </summary>
        internal virtual void UpdateButtonProperties(ButtonBasicText buttonText, int index)
        {
        } // End of UpdateButtonProperties

        /// <summary>
        /// This method is private, so a subclass's own private Initialize does not replace it; each
        /// constructor in the chain runs its own version.
        /// </summary>
        private void Initialize()
        {
            RootLayout = new Layout(LayoutTypes.Frame);
            RootLayout.LayoutParam.Align = Aligns.Center;
            RootLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            RootLayout.ParentOrigin = ParentOrigin.Center;
            RootLayout.PivotPoint = PivotPoint.Center;
            RootLayout.PositionUsesPivotPoint = true;
            // The root is centered on its parent, with its pivot at its own center.
            AddToElementTree("1", RootLayout, "RootLayout");

            //Level2.1    
            Background = new ImageBox();
            Background.ResourceUrl = ResourceUtility.GetCommonResourcePath("i_img_popup_bg.9.webp");
            // Synchronous loading means the background image has loaded by the time this call
            // returns.
            Background.SynchronousLoading = true;
            AddToElementTree("1-1", Background, "BackgroundImage");
            //Level2.2
            InfoArea = new Layout(LayoutTypes.FlexV);
            Padding padding = new Padding
            {
                Left = 6,
                Right = 6,
                Top = 5,
                Bottom = 7
            };
            InfoArea.LayoutParam.Padding = padding;
            // PPopupExLargeBottom01 reapplies this 6, 6, 5, 7 padding and gap of 3 from its own
            // fields.
            InfoArea.LayoutParam.ItemGap = 3;
            InfoArea.LayoutParam.Align = Aligns.Center;
            InfoArea.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            AddToElementTree("1-2", InfoArea, "FlexV");
            AddToElementTree("1-2", InfoArea, "InfoArea");
            {
                //Level3.1-1
                Title = new TextBox("C_TextBoxSingleLine_01")
                {
                    VerticalAlign = VerticalAlignment.Center,
                    HorizontalAlign = HorizontalAlignment.Center,
                    ThemeTextColorChip = "CC_Basic1100", // CC_Basic1100
                    PointSize = Constant.T36,
                    TextWeight = "QuavilorOneUI_700",
                    IsTextEnlarge = false,
                    OverflowOption = TextBox.OverFlowOption1,
                    UnitPadding = new Extents(0, 0, 0, 2),
                    UnitSizeWidth = 109,
                    UnitSizeHeight = 9
                };
                Title.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                Title.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                AddToElementTree("1-2-1", Title, "Title");

                //Level3.1-2
                Message = new TextBox("C_TextBoxMultiLine_01")
                {
                    Name = "1-2-2",
                    VerticalAlign = VerticalAlignment.Center,
                    HorizontalAlign = HorizontalAlignment.Begin,
                    ThemeTextColorChip = "CC_Basic180", // CC_Basic180
                    PointSize = Constant.T28,
                    TextWeight = "QuavilorOneUI_500",
                    IsTextEnlarge = false,
                    OverflowOption = TextBox.OverFlowOption1,
                    AutoHorizontalAlignmentEnabled = true,
                    UnitSizeWidth = 109,
                    UnitSizeHeight = 18,
                    MinimumUnitSize = new UnitSize(0, 18),
                    MaximumUnitSize = new UnitSize(240, 78)
                };
                Message.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                Message.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
                // The message may range from 0 x 18 to 240 x 78 units, and it starts hidden.
                Message.Hide();
                AddToElementTree("1-2-2", Message, "Message");
            }
        } // End of Initialize



        /// <summary>
        /// Destroys every button view, then drops ButtonList and all part references before the
        /// base cleanup runs. Afterwards ButtonList is null, so CreateButton and DestroyButton can
        /// no longer be used.
        /// </summary>
        internal override void Destroy()
        {
            if (ButtonList != null)
            {
                for (int index = 0; index < ButtonList.Count; index++)
                {
                    ButtonBasicText button = ButtonList[index];
                    DestroyUtility.DestroyView(ref button);
                }
                ButtonList.Clear();
                ButtonList = null;
            }
            Title = null;
            Message = null;
            Custom = null;
            ButtonLayout = null;
            Background = null;
            InfoArea = null;
            RootLayout = null;

            base.Destroy();
        }

        /// <summary>
        /// index counts from 1 to match the "Button{index}" names. With three buttons, index 3
        /// removes ButtonList[2], while index 4 leaves the list alone. Removal shifts later
        /// entries, so after index 1 is removed, ButtonList[0] holds the button named "Button2".
        /// The view is destroyed only when both the name and its path are found.
        /// </summary>
        internal void DestroyButton(int index)
        {
            if (ButtonList.Count >= index)
            {
                ButtonList.RemoveAt(index - 1);
            }

            var buttonElementName = "Button" + $"{index}"; // Get a name "Button1" ~
            string treeDepth;
            if (ElementName.TryGetValue(buttonElementName, out treeDepth))
            { // element dictionary key
                ComponentBase button;
                if (elements.TryGetValue(treeDepth, out button))
                {
                    DestroyUtility.DestroyView(ref button);
                }
                // The path entry is removed even when no element was stored under it.
                elements.Remove(treeDepth);
                ElementName.Remove(buttonElementName);
            }
        }

        /// <summary>
        /// Maps the name, or the path itself when no name is given, to the path, then maps the path
        /// to the button and sets the button's Name to the path. Entries that already exist under
        /// the same keys are replaced.
        /// </summary>
        internal void AddToPopupElementTree(string treeIndex, ButtonBasicText element, string elementName = null)
        {
            if (elementName == null)
                elementName = treeIndex;

            ElementName[elementName] = treeIndex; // element dictionary key
            elements[treeIndex] = element;
           
            if (element != null)
                element.Name = treeIndex;
        }



    }//End of PopupPresetBase
}// NameSpace
