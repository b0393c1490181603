using System;
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.Events;

namespace Tizen.TV.FLUX.Component
{
    public class ListV : ListBase
    {
        ///<summary>
        /// Constructs an instance of view.
        ///</summary>
        public ListV(string preset = "P_ListV_01") : base(preset)
        {
            Initialize();
        }

        /// <summary>
        /// This override only defers to the base layout and adds no behaviour of its own.
        /// </summary>
        public override void UpdateLayout()
        {
            base.UpdateLayout();
        }

        /// <summary>
        /// Sets a range about Item candidates to edit.
        /// It is only valid in editMode.
        /// If item at itemIndex2 is invisible or disabled, Edit Mode will be exited.
        /// To edit the whole list, give negative for itemIndex1(first index).
        /// If itemIndex2 is set -1, the last item will be considered as the itemIndex2.
        /// The default listRange is the whole list.
        /// </summary>
        /// <param name="groupIndex">The index of group in grouped listView</param>
        /// <param name="itemIndex1">The index of the first item to edit</param>
        /// <param name="itemIndex2">The index of the last item to edit</param>
        public void SetEditableRange(int groupIndex, int itemIndex1, int itemIndex2)
        {
            // All edit calls forward to the preset's inner list and become no-ops when the preset
            // has no list. The range rules in the summary, such as a negative first index or -1
            // for the last index, are applied by the list, not here.
            listBasePreset.List?.SetEditableRange(groupIndex, itemIndex1, itemIndex2);
        }

        /// <summary>
        /// Sets the EditArrow of the ListView.
        /// item.
        /// </summary>
        /// <param name="editArrowUp">The up editArrow of the ListView</param>
        /// <param name="editArrowDown">The down editArrow of the ListView</param>
        public void SetEditArrow(Component editArrowUp, Component editArrowDown)
        {
            listBasePreset.List?.SetEditArrow(editArrowUp, editArrowDown);
        }

        /// <summary>
        /// Exits edit Mode
        /// </summary>
        /// <param name="submit">True to update, False to revert as before edit</param>
        public void EditModeExit(bool submit)
        {
            // When submit is false, the inner list is asked to restore the order from before
            // editing. Like the other calls, this does nothing when there is no list.
            listBasePreset.List?.EditModeExit(submit);
        }
#region Properties
        /// <summary>
        /// Gets or sets the subtitle motion type.
        /// </summary>
        [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty SubtitleMotionTypeProperty = BindableProperty.Create(nameof(SubtitleMotionType), typeof(string), typeof(ListV), defaultValueCreator: (bindable) =>
        {
            // The default value is read from the inner list rather than kept as a constant, so a
            // property that has never been set reports whatever the preset list already holds. If
            // the list is absent, the private getter returns null.
            ListV obj = (ListV)bindable;
            return obj.privateSubtitleMotionType;
        }, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ListV obj = (ListV)bindable;
            // The value is stored straight on the inner list. The bindable store and the list can
            // disagree once the list's own value changes elsewhere, because the getter goes
            // through GetValue, not through the list.
            obj.privateSubtitleMotionType = (string)newValue;
        });

        /// <summary>
        /// Gets or sets the subtitle motion type.
        /// </summary>
        public string SubtitleMotionType
        {
            get
            {
                return (string)GetValue(SubtitleMotionTypeProperty);
            }
            set
            {
                SetValue(SubtitleMotionTypeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a Boolean to enable or disable the state select mode of ListV
        /// When state select mode enabled, the ListView is scrolled with
        /// focused item moved, and items have three states, unselected,
        /// focused, and selected.
        /// Default value is False.
        /// </summary>
        [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty StateSelectEnabledProperty = BindableProperty.Create(nameof(StateSelectEnabled), typeof(bool), typeof(ListV), defaultValueCreator: (bindable) =>
        {
            ListV obj = (ListV)bindable;
            return obj.privateStateSelectEnabled;
        }, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ListV obj = (ListV)bindable;
            obj.privateStateSelectEnabled = (bool)newValue;
        });

        /// <summary>
        /// Gets or sets a Boolean to enable or disable the state select mode of ListV
        /// When state select mode enabled, the ListView is scrolled with
        /// focused item moved, and items have three states, unselected,
        /// focused, and selected.
        /// Default value is False.
        /// </summary>
        public bool StateSelectEnabled
        {
            get
            {
                return (bool)GetValue(StateSelectEnabledProperty);
            }
            set
            {
                SetValue(StateSelectEnabledProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a Boolean to enable or disable the edit mode of ListView.
        /// When edit mode enabled, the ListView is scrolled with
        /// focused item moved.
        /// Default value is False.
        /// </summary>
        [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty EditModeEnabledProperty = BindableProperty.Create(nameof(EditModeEnabled), typeof(bool), typeof(ListV), defaultValueCreator: (bindable) =>
        {
            ListV obj = (ListV)bindable;
            return obj.privateEditModeEnabled;
        }, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ListV obj = (ListV)bindable;
            obj.privateEditModeEnabled = (bool)newValue;
        });

        /// <summary>
        /// Gets or sets a Boolean to enable or disable the edit mode of ListView.
        /// When edit mode enabled, the ListView is scrolled with
        /// focused item moved.
        /// Default value is False.
        /// </summary>
        public bool EditModeEnabled
        {
            get
            {
                return (bool)GetValue(EditModeEnabledProperty);
            }
            set
            {
                SetValue(EditModeEnabledProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a Boolean to enter edit mode ListView when item is pressed.
        /// Default value is False.
        /// </summary>
        [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty AutoEditModeEnabledProperty = BindableProperty.Create(nameof(AutoEditModeEnabled), typeof(bool), typeof(ListV), defaultValueCreator: (bindable) =>
        {
            ListV obj = (ListV)bindable;
            return obj.privateAutoEditModeEnabled;
        }, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ListV obj = (ListV)bindable;
            obj.privateAutoEditModeEnabled = (bool)newValue;
        });

        /// <summary>
        /// Gets or sets a Boolean to enter edit mode ListView when item is pressed.
        /// Default value is False.
        /// </summary>
        public bool AutoEditModeEnabled
        {
            get
            {
                return (bool)GetValue(AutoEditModeEnabledProperty);
            }
            set
            {
                SetValue(AutoEditModeEnabledProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a Boolean  value to automatically exit edit mode
        /// when touch event of outisde the listView is occurred.
        /// Default value is False.
        /// </summary>
        [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty AutoEditModeExitEnabledProperty = BindableProperty.Create(nameof(AutoEditModeExitEnabled), typeof(bool), typeof(ListV), defaultValueCreator: (bindable) =>
        {
            ListV obj = (ListV)bindable;
            return obj.privateAutoEditModeExitEnabled;
        }, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ListV obj = (ListV)bindable;
            obj.privateAutoEditModeExitEnabled = (bool)newValue;
        });

        /// <summary>
        /// Gets or sets a Boolean  value to automatically exit edit mode
        /// when touch event of outisde the listView is occurred.
        /// Default value is False.
        /// </summary>
        public bool AutoEditModeExitEnabled
        {
            get
            {
                return (bool)GetValue(AutoEditModeExitEnabledProperty);
            }
            set
            {
                SetValue(AutoEditModeExitEnabledProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a Integer value of gap between edit focused item and the others
        /// value of gap between edit focused item and the others.
        /// Default value is 0.
        /// </summary>
        [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty EditModeFocusedItemGapProperty = BindableProperty.Create(nameof(EditModeFocusedItemGap), typeof(int), typeof(ListV), defaultValueCreator: (bindable) =>
        {
            ListV obj = (ListV)bindable;
            return obj.privateEditModeFocusedItemGap;
        }, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ListV obj = (ListV)bindable;
            obj.privateEditModeFocusedItemGap = (int)newValue;
        });

        /// <summary>
        /// Gets or sets a Integer value of gap between edit focused item and the others
        /// value of gap between edit focused item and the others.
        /// Default value is 0.
        /// </summary>
        public int EditModeFocusedItemGap
        {
            get
            {
                return (int)GetValue(EditModeFocusedItemGapProperty);
            }
            set
            {
                SetValue(EditModeFocusedItemGapProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a Integer value of gap between each of indicator.
        /// value of gap between edit focused item and the others.
        /// Default value is 0.
        /// </summary>
        [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty EditModeIndicatorGapProperty = BindableProperty.Create(nameof(EditModeIndicatorGap), typeof(int), typeof(ListV), defaultValueCreator: (bindable) =>
        {
            ListV obj = (ListV)bindable;
            return obj.privateEditModeIndicatorGap;
        }, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ListV obj = (ListV)bindable;
            obj.privateEditModeIndicatorGap = (int)newValue;
        });

        /// <summary>
        /// Gets or sets a Integer value of gap between each of indicator.
        /// value of gap between edit focused item and the others.
        /// Default value is 0.
        /// </summary>
        public int EditModeIndicatorGap
        {
            get
            {
                return (int)GetValue(EditModeIndicatorGapProperty);
            }
            set
            {
                SetValue(EditModeIndicatorGapProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the up edit arrow property map of listView
        /// </summary>
        [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty UpEditArrowPropertyMapProperty = BindableProperty.Create(nameof(UpEditArrowPropertyMap), typeof(Dictionary<string, object>), typeof(ListV), propertyChanged: (bindable, oldValue, newValue) =>
        {
            // These arrow map properties have no defaultValueCreator and no public getter, so the
            // map is only pushed into the list and is never read back from it.
            ListV obj = (ListV)bindable;
            obj.privateUpEditArrowPropertyMap = (Dictionary<string, object>)newValue;
        });

        /// <summary>
        /// Gets or sets the up edit arrow property map of listView
        /// </summary>
        public Dictionary<string, object> UpEditArrowPropertyMap
        {
            set
            {
                SetValue(UpEditArrowPropertyMapProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the bottom edit arrow property map of listView
        /// </summary>
        [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty DownEditArrowPropertyMapProperty = BindableProperty.Create(nameof(DownEditArrowPropertyMap), typeof(Dictionary<string, object>), typeof(ListV), propertyChanged: (bindable, oldValue, newValue) =>
        {
            ListV obj = (ListV)bindable;
            obj.privateDownEditArrowPropertyMap = (Dictionary<string, object>)newValue;
        });

        /// <summary>
        /// Gets or sets the bottom edit arrow property map of listView
        /// </summary>
        public Dictionary<string, object> DownEditArrowPropertyMap
        {
            set
            {
                SetValue(DownEditArrowPropertyMapProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the subtitle motion type.
        /// </summary>
        private string privateSubtitleMotionType
        {
            get
            {
                // This getter yields null when there is no list. Every private setter below drops
                // the value when the list is missing, so writes made before a list exists are
                // lost.
                return listBasePreset.List?.SubtitleMotionType;
            }
            set
            {
                if(listBasePreset.List != null)
                {
                    listBasePreset.List.SubtitleMotionType = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the state select enabled.
        /// </summary>
        private bool privateStateSelectEnabled
        {
            get
            {
                // A missing list reads as false, matching the documented default for the flag
                // properties.
                return listBasePreset.List != null ? listBasePreset.List.StateSelectEnabled : false;
            }
            set
            {
                if(listBasePreset.List != null)
                {
                    listBasePreset.List.StateSelectEnabled = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the edit mode enabled.
        /// </summary>
        private bool privateEditModeEnabled
        {
            get
            {
                return listBasePreset.List != null ? listBasePreset.List.EditModeEnabled : false;
            }
            set
            {
                if(listBasePreset.List != null)
                {
                    listBasePreset.List.EditModeEnabled = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the auto edit mode enabled.
        /// </summary>
        private bool privateAutoEditModeEnabled
        {
            get
            {
                // Reports true only when both AutoEditModeEnabled and EditModeEnabled are set on
                // the inner list, so the value read back can differ from the value last assigned
                // if EditModeEnabled was later turned off on its own.
                return listBasePreset.List != null ? listBasePreset.List.AutoEditModeEnabled && listBasePreset.List.EditModeEnabled : false;
            }
            set
            {
                if(listBasePreset.List != null)
                {
                    // Turning auto edit mode on or off also switches EditModeEnabled to the same
                    // value, because the setter writes both flags. Setting AutoEditModeEnabled to
                    // false therefore turns edit mode off as well.
                    listBasePreset.List.EditModeEnabled = value;
                    listBasePreset.List.AutoEditModeEnabled = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the auto edit mode exit enabled.
        /// </summary>
        private bool privateAutoEditModeExitEnabled
        {
            get
            {
                // AutoEditModeExitEnabled maps onto the list's AutoTouchEditModeExit, so only
                // touch input outside the list triggers the automatic exit.
                return listBasePreset.List != null ? listBasePreset.List.AutoTouchEditModeExit : false;
            }
            set
            {
                if(listBasePreset.List != null)
                {
                    listBasePreset.List.AutoTouchEditModeExit = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the edit focused item gap.
        /// </summary>
        private int privateEditModeFocusedItemGap
        {
            get
            {
                // A missing list reads as 0 for both gap properties, matching their documented
                // default of 0.
                return listBasePreset.List != null ? listBasePreset.List.EditItemGap : 0;
            }
            set
            {
                if(listBasePreset.List != null)
                {
                    listBasePreset.List.EditItemGap = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the edit indicator gap.
        /// </summary>
        private int privateEditModeIndicatorGap
        {
            get
            {
                return listBasePreset.List != null ? listBasePreset.List.EditIndicatorGap : 0;
            }
            set
            {
                if(listBasePreset.List != null)
                {
                    listBasePreset.List.EditIndicatorGap = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the up edit arrow property map of listView
        /// </summary>
        private Dictionary<string, object> privateUpEditArrowPropertyMap
        {
            set
            {
                if(listBasePreset.List != null)
                {
                    // The up arrow map is passed to EditArrow1PropertyMap and the down arrow map
                    // to EditArrow2PropertyMap, so swapping these two assignments would swap the
                    // arrows.
                    listBasePreset.List.EditArrow1PropertyMap = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the bottom edit arrow property map of listView
        /// </summary>
        private Dictionary<string, object> privateDownEditArrowPropertyMap
        {
            set
            {
                if(listBasePreset.List != null)
                {
                    listBasePreset.List.EditArrow2PropertyMap = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether ExpandingClippingArea is enabled.
        /// </summary>
        [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [Obsolete("ClippingEnabled is deprecated, please use ExpandingClippingArea for that.")]
        public bool ClippingEnabled
        {
            get
            {
                // This reads as true only for ClipToBoundingBox, so any other clipping mode set on
                // ClipRoot elsewhere reads as false. When there is no ClipRoot, the setter does
                // nothing and the getter returns false.
                return listBasePreset.ClipRoot != null ? listBasePreset.ClipRoot.ClippingMode == Tizen.NUI.ClippingModeType.ClipToBoundingBox : false;
            }
            set
            {
                if(listBasePreset.ClipRoot != null)
                {
                    listBasePreset.ClipRoot.ClippingMode = value == true ? Tizen.NUI.ClippingModeType.ClipToBoundingBox : Tizen.NUI.ClippingModeType.Disabled;
                }
            }
        }
#endregion

        internal bool KeepUnfoldedAtSelectState
        {
            get
            {
                // When there is no layout manager, this reports true rather than false. The setter
                // only acts when the manager is a LinearLayoutManager, so with any other manager a
                // write is silently ignored, while a read still goes through the base manager.
                return listBasePreset.List?.GetLayoutManager() != null ? listBasePreset.List.GetLayoutManager().KeepUnfoldedAtSelectState : true;
            }
            set
            {
                // The cast means only a LinearLayoutManager accepts the value; any other manager
                // type or a missing list leaves the setting unchanged.
                LinearLayoutManager lLManager = listBasePreset.List?.GetLayoutManager() as LinearLayoutManager;
                if (lLManager != null)
                {
                    lLManager.KeepUnfoldedAtSelectState = value;
                }
            }
        }

        private void Initialize()
        {
            // Clipping is turned off on this view itself. Clipping of the visible area is
            // controlled separately through ClipRoot, which is what ClippingEnabled toggles.
            ClippingMode = Tizen.NUI.ClippingModeType.Disabled;

            if(listBasePreset.List != null)
            {
                // Initialize installs a vertical LinearLayoutManager so the control lays its items
                // out as a column. It runs from the constructor after the base has built the
                // preset. Without a list, no layout manager is set, and KeepUnfoldedAtSelectState
                // then falls back to its defaults.
                LinearLayoutManager lLManager = new LinearLayoutManager(LinearLayoutManager.VERTICAL);
                listBasePreset.List.SetLayoutManager(lLManager);
            }
         }
    
        /// <summary>The gap between the list and its scroll bar, in units (kept).</summary>
        public int ScrollbarGap { get; set; }
    }
}
