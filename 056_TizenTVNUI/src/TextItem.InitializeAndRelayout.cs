/*
 * Lazily builds the child views of a TextItem and mirrors their horizontal layout when the UI
 * direction flips between left-to-right and right-to-left. Each Initialize method creates one
 * child, sets its resize policies and pivot-based anchoring, and attaches it to rootView; the
 * background goes on the control itself and the information icons go inside informationRootView.
 * InitializeInformationRootView has to run before InitializeInformationIcon, because the icon code
 * adds to and removes from that view. OnUIDirectionChangedEvent records the new direction and
 * calls RelayoutChildren. Each Relayout step then moves a child's anchor to the top-left or
 * top-right corner and negates its PositionX, and also rebuilds the selection slide animations to
 * match.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Create TextItem
    /// </summary>
    public partial class TextItem : Control
    {
        /// <summary>
        /// Initialize background view
        /// </summary>
        private void InitializeBGView()
        {
            // This initializer has no check for an existing view, so each call creates and adds
            // another background view.
            TNLog.I("Create BGView");

            backgroundView = new ImageView()
            {
                WidthResizePolicy = ResizePolicyType.Fixed,
                HeightResizePolicy = ResizePolicyType.Fixed,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center,
                Name = "BgView",
            };
            // The background is a direct child of the control, not of rootView. LowerToBottom then
            // puts it first in the sibling order so it draws behind the other content.
            Add(backgroundView);
            backgroundView.LowerToBottom();
        }

        /// <summary>
        /// Initialize ListLineview
        /// </summary>
        private void InitializeListLineView()
        {
            // The line is created once, and only while isListLineEnabled is true. When the flag is
            // off the field stays null.
            if (listLineView == null && isListLineEnabled)
            {
                TNLog.I("Create ListLineView");

                // It fills the parent's width with a fixed height. Because it is anchored and
                // pivoted at bottom-left, it sits along the bottom edge of rootView.
                listLineView = new ImageView()
                {
                    WidthResizePolicy = ResizePolicyType.FillToParent,
                    HeightResizePolicy = ResizePolicyType.Fixed,
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.BottomLeft,
                    PivotPoint = PivotPoint.BottomLeft,
                    Name = "ListLineView",
                };

                rootView.Add(listLineView);
            }
        }

        /// <summary>
        /// Initialize mainIcon
        /// </summary>
        private void InitializeMainIcon()
        {
            // Returning early makes repeated calls no-ops, so an existing icon and its settings
            // are kept.
            if (mainIcon != null)
            {
                return;
            }

            TNLog.I("Create MainIcon");

            mainIcon = new ImageView()
            {
                WidthResizePolicy = ResizePolicyType.Fixed,
                HeightResizePolicy = ResizePolicyType.Fixed,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Name = "MainIcon",
            };

            rootView.Add(mainIcon);
            // Raising the icon puts it above the siblings that rootView holds when this call is
            // made.
            mainIcon.RaiseToTop();
        }

        /// <summary>
        /// Function to initialize MainText.
        /// </summary>
        private void InitializeMainText()
        {
            if (mainText != null)
            {
                return;
            }

            // The label follows the system language direction for its text. Its own position is
            // still mirrored separately by the relayout methods.
            TNLog.I("Create MainText");

            mainText = new TextLabel()
            {
                WidthResizePolicy = ResizePolicyType.Fixed,
                HeightResizePolicy = ResizePolicyType.Fixed,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Name = "MainText",
                MatchSystemLanguageDirection = true,
            };
            rootView.Add(mainText);
        }

        /// <summary>
        /// Function to initialize SubText1.
        /// </summary>
        private void InitializeSubText1()
        {
            if (subText1 != null)
            {
                return;
            }

            // The style state is read once and used both for the skip check and for the main-text
            // update below.
            var styleTypeState = StyleTypeState();

            // In the WhiteSingleline05 style, subText1 is not created when there is no content for
            // it. The field then stays null, and later relayout and main-text logic see no
            // subText1.
            if (styleTypeState == TypeState.WhiteSingleline05 && subText1Content == null)
            {
                return;
            }
            TNLog.I("Create SubText1");

            subText1 = new TextLabel()
            {
                WidthResizePolicy = ResizePolicyType.Fixed,
                HeightResizePolicy = ResizePolicyType.Fixed,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Name = "SubText1",
                MatchSystemLanguageDirection = true,
            };
            rootView.Add(subText1);

            // Once subText1 exists in the WhiteSingleline05 style, the main text's size and scroll
            // are applied again, now that subText1 is present.
            if (styleTypeState == TypeState.WhiteSingleline05)
            {
                ApplyMainTextSize();
                UpdateMainTextScroll();
            }
        }

        /// <summary>
        /// Function to initialize SubText2.
        /// </summary>
        private void InitializeSubText2()
        {
            if (subText2 != null)
            {
                return;
            }

            // The same create-once pattern as the main text: a second call returns early and keeps
            // the existing label.
            TNLog.I("Create SubText2");

            subText2 = new TextLabel()
            {
                WidthResizePolicy = ResizePolicyType.Fixed,
                HeightResizePolicy = ResizePolicyType.Fixed,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Name = "SubText2",
                MatchSystemLanguageDirection = true,
            };
            rootView.Add(subText2);
        }

        /// <summary>
        /// Initialize IconText
        /// </summary>
        private void InitializeIconText()
        {
            if (iconText != null)
            {
                return;
            }
            // The icon text is created once. Like the other text labels, it is anchored top-left
            // until a direction change mirrors it.
            TNLog.I("Create IconText");

            iconText = new TextLabel()
            {
                WidthResizePolicy = ResizePolicyType.Fixed,
                HeightResizePolicy = ResizePolicyType.Fixed,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Name = "IconText",
                MatchSystemLanguageDirection = true,
            };
            rootView.Add(iconText);
            // Raising it keeps the icon text above the siblings already in rootView at this point.
            iconText.RaiseToTop();
        }

        /// <summary>
        /// Initialize CheckIcon
        /// </summary>
        private void InitializeCheckIcon()
        {
            if (checkIcon != null)
            {
                return;
            }

            // The check icon is created once and anchored top-left. RelayoutCheckIcon later
            // re-anchors it to top-right for RTL.
            TNLog.I("Create CheckIcon");

            checkIcon = new ImageView()
            {
                WidthResizePolicy = ResizePolicyType.Fixed,
                HeightResizePolicy = ResizePolicyType.Fixed,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Name = "CheckIcon",
            };

            rootView.Add(checkIcon);
            checkIcon.RaiseToTop();
        }

        /// <summary>
        /// Initialize informationRootView.
        /// </summary>
        private void InitializeInformationRootView()
        {
            // This initializer has no null check, so each call replaces the field with a new view
            // and adds it to rootView.
            TNLog.I("Create InformationRootView");

            // It fills rootView and is centered. Its PositionX can therefore be moved as a whole
            // by the selection animations without touching the positions of the individual icons.
            informationRootView = new View
            {
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center,
                Name = "InformationRootView",
            };

            rootView.Add(informationRootView);
        }

        /// <summary>
        /// Initialize informationIcon.
        /// </summary>
        private void InitializeInformationIcon()
        {
            // With no URL array, nothing is created and any existing icons are left as they are.
            if (informationIconURLArray == null)
            {
                return;
            }
            int urlArrayLength = informationIconURLArray.Length;

            TNLog.I("Create InformationIcon, urlArrayLength = " + urlArrayLength);

            // An array's Length is never negative, so only more than four URLs triggers this
            // branch. Previous icons are then kept unchanged.
            if (urlArrayLength < 0 || urlArrayLength > 4)
            {
                TNLog.I("urlArrayLength is out of range.");
                return;
            }

            // Both branches end with newLength equal to the URL count. The else branch first tears
            // down the old icons so they are not left attached.
            int newLength = 0;
            if (informationIconArray == null)
            {
                newLength = urlArrayLength;
            }
            else
            {
                // The old icon array was not reset correctly, so reset here
                int iconArrayLength = informationIconArray.Length;
                TNLog.I("iconArrayLength = " + iconArrayLength + ", urlArrayLength = " + urlArrayLength);

                // Each old icon is removed from informationRootView before being disposed and
                // cleared. For example, 3 old icons and 2 URLs means all 3 are disposed and 2
                // fresh ones are built.
                for (int i = 0; i < iconArrayLength; i++)
                {
                    informationRootView.Remove(informationIconArray[i]);
                    informationIconArray[i].Dispose();
                    informationIconArray[i] = null;
                }
                informationIconArray = null;

                newLength = urlArrayLength;
            }

            TNLog.I("newLength = " + newLength);

            // Zero URLs leaves informationIconArray null after clearing, and
            // RelayoutInformationIcon then returns at once.
            if (newLength > 0)
            {
                informationIconArray = new ImageView[newLength];

                for (int i = 0; i < newLength; i++)
                {
                    informationIconArray[i] = new ImageView()
                    {
                        WidthResizePolicy = ResizePolicyType.Fixed,
                        HeightResizePolicy = ResizePolicyType.Fixed,
                        PositionUsesPivotPoint = true,
                        ParentOrigin = ParentOrigin.TopLeft,
                        PivotPoint = PivotPoint.TopLeft,
                    };

                    // New icons start anchored top-left with fixed size. This method does not
                    // assign any image URL to them.
                    informationIconArray[i].RaiseToTop();
                    informationRootView.Add(informationIconArray[i]);
                }
            }
        }

        /// <summary>
        /// Mirrors subText2 around the item's width. The anchor moves to the top-right corner for
        /// RTL or the top-left corner for LTR, and the sign of PositionX is flipped.
        /// </summary>
        private void RelayoutSubText2()
        {
            if (subText2 == null)
            {
                return;
            }
            subText2.PositionUsesPivotPoint = true;

            if (uiDirection == UIDirection.RTL)
            {
                subText2.ParentOrigin = ParentOrigin.TopRight;
                subText2.PivotPoint = PivotPoint.TopRight;
                // For example, X = 20 from the top-left becomes X = -20 from the top-right, which
                // is 20 units in from the right edge. Any direction other than RTL or LTR leaves
                // the label untouched.
                subText2.PositionX = -subText2.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                subText2.ParentOrigin = ParentOrigin.TopLeft;
                subText2.PivotPoint = PivotPoint.TopLeft;
                // Switching back to LTR negates again, so -20 from the top-right returns to 20
                // from the top-left. This only holds if each real direction change runs this once.
                subText2.PositionX = -subText2.PositionX;
            }
        }

        /// <summary>
        /// Mirrors iconText the same way as subText2: the top-right anchor for RTL, top-left for
        /// LTR, and a negated PositionX. It returns at once while the label does not exist.
        /// </summary>
        private void RelayoutIconText()
        {
            if (iconText == null)
            {
                return;
            }
            iconText.PositionUsesPivotPoint = true;

            if (uiDirection == UIDirection.RTL)
            {
                iconText.ParentOrigin = ParentOrigin.TopRight;
                iconText.PivotPoint = PivotPoint.TopRight;
                iconText.PositionX = -iconText.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                iconText.ParentOrigin = ParentOrigin.TopLeft;
                iconText.PivotPoint = PivotPoint.TopLeft;
                iconText.PositionX = -iconText.PositionX;
            }
        }

        /// <summary>
        /// Mirrors the check icon with the same anchor swap and X negation. It does nothing when
        /// the icon was never created.
        /// </summary>
        private void RelayoutCheckIcon()
        {
            if (checkIcon == null)
            {
                return;
            }
            checkIcon.PositionUsesPivotPoint = true;

            if (uiDirection == UIDirection.RTL)
            {
                checkIcon.ParentOrigin = ParentOrigin.TopRight;
                checkIcon.PivotPoint = PivotPoint.TopRight;
                checkIcon.PositionX = -checkIcon.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                checkIcon.ParentOrigin = ParentOrigin.TopLeft;
                checkIcon.PivotPoint = PivotPoint.TopLeft;
                checkIcon.PositionX = -checkIcon.PositionX;
            }
        }

        /// <summary>
        /// The progress bar, switch and slider below are each mirrored like the text children. Each
        /// one is skipped while its field is null.
        /// </summary>
        private void RelayoutProgressBar()
        {
            if (progressBar == null)
            {
                return;
            }

            progressBar.PositionUsesPivotPoint = true;

            if (uiDirection == UIDirection.RTL)
            {
                progressBar.ParentOrigin = ParentOrigin.TopRight;
                progressBar.PivotPoint = PivotPoint.TopRight;
                progressBar.PositionX = -progressBar.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                progressBar.ParentOrigin = ParentOrigin.TopLeft;
                progressBar.PivotPoint = PivotPoint.TopLeft;
                progressBar.PositionX = -progressBar.PositionX;
            }
        }

        /// <summary>
        /// The switch is anchored to the top-right corner for RTL and the top-left for LTR. Its X
        /// offset is negated on each call.
        /// </summary>
        private void RelayoutSwitch()
        {
            if (switchObj == null)
            {
                return;
            }

            switchObj.PositionUsesPivotPoint = true;

            if (uiDirection == UIDirection.RTL)
            {
                switchObj.ParentOrigin = ParentOrigin.TopRight;
                switchObj.PivotPoint = PivotPoint.TopRight;
                switchObj.PositionX = -switchObj.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                switchObj.ParentOrigin = ParentOrigin.TopLeft;
                switchObj.PivotPoint = PivotPoint.TopLeft;
                switchObj.PositionX = -switchObj.PositionX;
            }
        }

        /// <summary>
        /// The slider gets the same treatment. Its distance from the start edge is kept by flipping
        /// both the anchor corner and the sign of X.
        /// </summary>
        private void RelayoutSlider()
        {
            if (slider == null)
            {
                return;
            }

            slider.PositionUsesPivotPoint = true;

            if (uiDirection == UIDirection.RTL)
            {
                slider.ParentOrigin = ParentOrigin.TopRight;
                slider.PivotPoint = PivotPoint.TopRight;
                slider.PositionX = -slider.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                slider.ParentOrigin = ParentOrigin.TopLeft;
                slider.PivotPoint = PivotPoint.TopLeft;
                slider.PositionX = -slider.PositionX;
            }
        }

        /// <summary>
        /// Groups the optional control components so RelayoutChildren can mirror them in one call.
        /// </summary>
        private void RelayoutComponent()
        {
            RelayoutProgressBar();
            RelayoutSwitch();
            RelayoutSlider();
        }

        /// <summary>
        /// Mirrors every information icon. Null entries are skipped, and a null array means no
        /// icons exist.
        /// </summary>
        private void RelayoutInformationIcon()
        {
            if (informationIconArray == null)
            {
                return;
            }
            int length = informationIconArray.Length;
            TNLog.I("informationIconArray.Length = " + length);

            for (int i = 0; i < length; i++)
            {
                if (informationIconArray[i] != null)
                {
                    if (uiDirection == UIDirection.RTL)
                    {
                        informationIconArray[i].PositionUsesPivotPoint = true;
                        informationIconArray[i].ParentOrigin = ParentOrigin.TopRight;
                        informationIconArray[i].PivotPoint = PivotPoint.TopRight;
                        informationIconArray[i].PositionX = -informationIconArray[i].PositionX;
                    }
                    else if (uiDirection == UIDirection.LTR)
                    {
                        informationIconArray[i].PositionUsesPivotPoint = true;
                        informationIconArray[i].ParentOrigin = ParentOrigin.TopLeft;
                        informationIconArray[i].PivotPoint = PivotPoint.TopLeft;
                        informationIconArray[i].PositionX = -informationIconArray[i].PositionX;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the selection slide animations for the current direction. It needs the
        /// information root view, both animations and the animation attributes; if any of them is
        /// missing, nothing changes.
        /// </summary>
        private void RelayoutAnimation()
        {
            if (informationRootView == null || selectedInAni == null || selectedOutAni == null || textItemAttrs.AnimationAttrs == null)
            {
                return;
            }

            // Missing durations default to 0. The cast drops any fractional part, for example
            // 250.7 becomes 250.
            int selectedDurationFirst = 0;
            int selectedDurationSecond = 0;
            if (textItemAttrs.AnimationAttrs.SelectedDurationFirst.HasValue)
            {
                selectedDurationFirst = (int)(textItemAttrs.AnimationAttrs.SelectedDurationFirst.Value);
                TNLog.I("selectedDurationFirst = " + selectedDurationFirst);
            }
            if (textItemAttrs.AnimationAttrs.SelectedDurationSecond.HasValue)
            {
                selectedDurationSecond = (int)(textItemAttrs.AnimationAttrs.SelectedDurationSecond.Value);
                TNLog.I("selectedDurationSecond = " + selectedDurationSecond);
            }

            // Missing offsets default to 0, which makes that animation keep informationRootView at
            // X = 0.
            float selectedInOffsetX = 0.0f;
            float selectedOutOffsetX = 0.0f;
            if (textItemAttrs.AnimationAttrs.SelectedInOffsetX.HasValue)
            {
                selectedInOffsetX = textItemAttrs.AnimationAttrs.SelectedInOffsetX.Value;
                TNLog.I("selectedInOffsetX = " + selectedInOffsetX);
            }
            if (textItemAttrs.AnimationAttrs.SelectedOutOffsetX.HasValue)
            {
                selectedOutOffsetX = textItemAttrs.AnimationAttrs.SelectedOutOffsetX.Value;
                TNLog.I("selectedOutOffsetX = " + selectedOutOffsetX);
            }

            if (uiDirection == UIDirection.RTL)
            {
                // In RTL the target offsets are negated so the slide runs toward the mirrored
                // side. With durations 200 and 300, the in animation spans 0 to 200 and the out
                // animation spans 200 to 500.
                selectedInAni.AnimateTo(informationRootView, "PositionX", -selectedInOffsetX, 0, selectedDurationFirst, AnimationCurve.Basic);
                selectedOutAni.AnimateTo(informationRootView, "PositionX", -selectedOutOffsetX,
                    selectedDurationFirst, selectedDurationFirst + selectedDurationSecond, AnimationCurve.Basic);
                TNLog.I("isSelected = " + isSelected + ", selectedInOffsetX = " + selectedInOffsetX + ", selectedOutOffsetX = " + selectedOutOffsetX);
                // The current PositionX of informationRootView is also negated, matching how the
                // individual children are mirrored.
                informationRootView.PositionX = -informationRootView.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                // In LTR the configured offsets are used unchanged, with the same timing: in over
                // the first duration, out over the next.
                selectedInAni.AnimateTo(informationRootView, "PositionX", selectedInOffsetX, 0, selectedDurationFirst, AnimationCurve.Basic);
                selectedOutAni.AnimateTo(informationRootView, "PositionX", selectedOutOffsetX,
                    selectedDurationFirst, selectedDurationFirst + selectedDurationSecond, AnimationCurve.Basic);
                TNLog.I("isSelected = " + isSelected + ", selectedInOffsetX = " + selectedInOffsetX + ", selectedOutOffsetX = " + selectedOutOffsetX);
                informationRootView.PositionX = -informationRootView.PositionX;
            }
        }

        /// <summary>
        /// Runs every per-child mirroring step and then rebuilds the selection animations. Each
        /// step skips children that were never created.
        /// </summary>
        private void RelayoutChildren()
        {
            RelayoutCheckBox();
            RelayoutMainIcon();
            RelayoutMainText();
            RelayoutSubText1();
            RelayoutSubText2();
            RelayoutIconText();
            RelayoutCheckIcon();
            RelayoutInformationIcon();
            RelayoutComponent();
            RelayoutAnimation();
        }

        /// <summary>
        /// Handles a direction change reported by the parent and re-lays out the children only when
        /// the direction actually differs.
        /// </summary>
        private void OnUIDirectionChangedEvent(object sender, ControlBase.DirectionChangedEventArgs e)
        {
            // This early return matters because each relayout negates PositionX. Running it for an
            // unchanged direction would flip the children back to the wrong side.
            if (uiDirection == e.ParentUIDirection)
            {
                return;
            }

            uiDirection = e.ParentUIDirection;

            TNLog.I("UIDirection callback, uiDirection = " + uiDirection);

            RelayoutChildren();
        }

    }
}
