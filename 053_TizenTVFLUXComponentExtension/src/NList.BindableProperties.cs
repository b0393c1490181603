/*
 * Declares the bindable properties of the NList component and two helpers used for its focus zoom.
 * Each public static BindableProperty is tied to a private backing field: its change callback
 * casts the incoming value and stores it in that field. Most of them also pass a final delegate
 * that hands the field back when the binding layer needs a default. ConvertIndexToLinear turns a
 * group and item pair into one position across all groups, using group and item counts from
 * ownBridge. SetBaseGeometry builds a rectangle from the focused item's size and scale, centres it
 * on focusFollowingView, and passes it to GraphicZoomManager. A few static fields are shared by
 * every NList instance, including the one that records the list in edit mode.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System;

using Tizen.TV.FLUX;
using ADS = Tizen.TV.FLUX.AccessibilityDataService;

using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;

using Tizen.TV.FLUX.Util;


namespace Tizen.TV.FLUX.Component.Extension
{
    /**
     *
     * This example shows how to use NList component.
     *
     * XAML part
     *
     *  <component:NList
     *      x:Name="nList"
     *      WidthSpecification="446"
     *      HeightSpecification="448"
     *      ItemTemplate="{StaticResource [NListItemDataTemplate]}"
     *      ItemUnitSize="{Binding [ItemUnitSize]}"
     *      ItemUnitGap="20"
     *      ItemsSource="{Binding [ItemDataList]}"
     *      ItemDividerPropertyMap="{Binding [ItemDivider]}"
     *      GroupUnitGap="20"
     *      GroupDividerPropertyMap="{Binding [GroupDivider]}"
     *      MouseArrowVerticalOffset="7"
     *      ScrollArea="LeftTopArea"
     *      ScrollDirection="Horizontal"
     *      ShowScrollMarkerAlways="True"
     *      ExpandingClippingArea="{Binding [DefaultExpandingClippingArea]}"
     *      scroll:Autoscroll="1000"
     *      FocusOutDirection="Left,Right"
     *      ForceScroll="true"
     *      EdgeEffect="Both"
     *      ScrollbarIndicatorMargin="63 0 71 0"
     *      ScrollbarIndicatorMaxLength="322"
     *      ScrollbarIndicatorMinLength="124" />
     *
     *
     * C# part
     *
     *  NList nList;
     *  BindableObject mListerDataComponent;
     *
     *  mListerDataComponent = ComponentLoader.CreateComponent(new Uri("res/xml/component/NList/ListerData.xml", UriKind.Relative), null) as BindableObject;
     *
     *  nList = ComponentLoader.GetElementById(this, "nList") as NList;
     *
     *  nList.BindingContext = mListerDataComponent;
     */
    public partial class NList : Component, IGraphicZoomGeometryUpdater
    {
        /// <summary>
        /// Holds a Type string, a group index, an item index and the item's component view. It does
        /// not derive from System.EventArgs, unlike ListEventArgs below, so it cannot be used where
        /// an EventArgs subclass is required.
        /// </summary>
        public class ItemClickEventArgs
        {
            /// <summary>
            /// Free-form string. No set of allowed values is defined in this file.
            /// </summary>
            public string Type;
            public int GroupIndex;
            public int ItemIndex;
            public Component ItemView;
        }

        public partial class ListEventArgs : global::System.EventArgs
        {
            /// <summary>
            /// The class is partial, so other members can be declared elsewhere. Here it adds only
            /// the kind of list event as a settable property.
            /// </summary>
            public ListEventType EventType { get; set; }
        }

        /// <summary>
        /// Links a created item view to its position as a group index plus an item index. This is
        /// the same two-level addressing that ConvertIndexToLinear flattens and that
        /// SetBaseGeometry receives.
        /// </summary>
        public class Item
        {
            public Component ItemView;
            public int GroupIndex;
            public int ItemIndex;
        }

        /// <summary>
        /// EditorBrowsable(Never) hides the field from IntelliSense but keeps it public for XAML
        /// and bindings. The arguments, in order, are the property name, value type, declaring
        /// type, default value, default mode OneWay, no validator, a property-changed callback, no
        /// changing or coerce callbacks, and a default-value creator. The ternary yields a
        /// zero-initialised instance for value types and null otherwise, so the default here is
        /// null because IList is an interface.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource),
                                    typeof(IList),
                                    typeof(NList),
                                    (typeof(IList).IsValueType ? Activator.CreateInstance(typeof(IList)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        // The static callback casts the bindable object to NList
                                        // to reach the instance's private field. A bindable of
                                        // another type would throw InvalidCastException here. A
                                        // null new value passes through the reference cast, so
                                        // clearing the source sets privateItemsSource to null.
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateItemsSource = (IList)newValue;
                                    },
                                    null,
                                    null,
                                    bindable =>
                                    {
                                        // This delegate sits in the default-value-creator position
                                        // and returns the backing field. The value the binding
                                        // layer first reports therefore reflects
                                        // privateItemsSource rather than the null default
                                        // argument.
                                        NList ctrl = (NList)bindable;
                                        return ctrl.privateItemsSource;
                                    });

        /// <summary>
        /// Same store-and-return pattern as ItemsSource, but for a DataTemplate. DataTemplate is a
        /// reference type, so the default argument evaluates to null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TitleTemplateProperty =
            BindableProperty.Create(nameof(TitleTemplate),
                                    typeof(DataTemplate),
                                    typeof(NList),
                                    (typeof(DataTemplate).IsValueType ? Activator.CreateInstance(typeof(DataTemplate)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        // The callback only stores the template reference. It does
                                        // not touch views that already exist.
                                        ctrl.privateTitleTemplate = (DataTemplate)newValue;
                                    },
                                    null,
                                    null,
                                    bindable =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        return ctrl.privateTitleTemplate;
                                    });

        /// <summary>
        /// Item template property, which the XAML example binds through ItemTemplate. The callback
        /// writes privateItemTemplate and the creator reads it back, so that field is where both
        /// paths meet.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate),
                                    typeof(DataTemplate),
                                    typeof(NList),
                                    (typeof(DataTemplate).IsValueType ? Activator.CreateInstance(typeof(DataTemplate)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateItemTemplate = (DataTemplate)newValue;
                                    },
                                    null,
                                    null,
                                    bindable =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        return ctrl.privateItemTemplate;
                                    });


        /// <summary>
        /// A second IList, separate from ItemsSource and kept in privateTitlesSource. Assigning
        /// null clears the field, because a reference cast of null gives null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TitlesSourceProperty =
            BindableProperty.Create(nameof(TitlesSource),
                                    typeof(IList),
                                    typeof(NList),
                                    (typeof(IList).IsValueType ? Activator.CreateInstance(typeof(IList)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateTitlesSource = (IList)newValue;
                                    },
                                    null,
                                    null,
                                    bindable =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        return ctrl.privateTitlesSource;
                                    });

        /// <summary>
        /// Divider settings arrive as a string-keyed dictionary, like the one bound in the XAML
        /// example. The cast does not copy, so the field holds the same dictionary object the
        /// binding supplied, and later changes to that dictionary are visible through it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ItemDividerPropertyMapProperty =
            BindableProperty.Create(nameof(ItemDividerPropertyMap),
            typeof(Dictionary<string, object>),
            typeof(NList),
            (typeof(Dictionary<string, object>).IsValueType ? Activator.CreateInstance(typeof(Dictionary<string, object>)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateItemDividerPropertyMap = (Dictionary<string, object>)newValue;
                                    },
                                    null,
                                    null,
                                    bindable =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        return ctrl.privateItemDividerPropertyMap;
                                    });

        /// <summary>
        /// Unlike most properties in this file, this one supplies only the change callback and no
        /// default-value creator. Its binding-layer default therefore stays the null default
        /// argument and is not read from privateLeftEditArrowPropertyMap.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty LeftEditArrowPropertyMapProperty =
            BindableProperty.Create(nameof(LeftEditArrowPropertyMap),
                                    typeof(Dictionary<string, object>),
                                    typeof(NList),
                                    (typeof(Dictionary<string, object>).IsValueType ? Activator.CreateInstance(typeof(Dictionary<string, object>)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateLeftEditArrowPropertyMap = (Dictionary<string, object>)newValue;
                                    },
                                    null,
                                    null);

        /// <summary>
        /// Counterpart of LeftEditArrowPropertyMapProperty for the other arrow. It also has no
        /// default-value creator and stores the dictionary reference it receives.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty RightEditArrowPropertyMapProperty =
            BindableProperty.Create(nameof(RightEditArrowPropertyMap),
                                    typeof(Dictionary<string, object>),
                                    typeof(NList),
                                    (typeof(Dictionary<string, object>).IsValueType ? Activator.CreateInstance(typeof(Dictionary<string, object>)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateRightEditArrowPropertyMap = (Dictionary<string, object>)newValue;
                                    },
                                    null,
                                    null);

        /// <summary>
        /// The value is a UnitSize, the same type that SetBaseGeometry gets from
        /// ownBridge.ExpectedItemUnitSize. Only the change callback is supplied, and it stores the
        /// reference in privateItemUnitSize.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ItemUnitSizeProperty =
            BindableProperty.Create(nameof(ItemUnitSize),
                                    typeof(UnitSize),
                                    typeof(NList),
                                    (typeof(Dictionary<string, object>).IsValueType ? Activator.CreateInstance(typeof(Dictionary<string, object>)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateItemUnitSize = (UnitSize)newValue;
                                    },
                                    null,
                                    null);

        /// <summary>
        /// String-keyed settings for dividers between groups. They are stored by reference in
        /// privateGroupDividerPropertyMap and handed back by the creator delegate.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty GroupDividerPropertyMapProperty =
            BindableProperty.Create(nameof(GroupDividerPropertyMap),
                                    typeof(Dictionary<string, object>),
                                    typeof(NList),
                                    (typeof(Dictionary<string, object>).IsValueType ? Activator.CreateInstance(typeof(Dictionary<string, object>)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateGroupDividerPropertyMap = (Dictionary<string, object>)newValue;
                                    },
                                    null,
                                    null,
                                    bindable =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        return ctrl.privateGroupDividerPropertyMap;
                                    });

        /// <summary>
        /// Because int is a value type, the default argument evaluates to a boxed 0. The callback
        /// unboxes the new value, so anything other than a boxed int reaching it would throw
        /// InvalidCastException. The XAML example sets 7.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MouseArrowVerticalOffsetProperty =
            BindableProperty.Create(nameof(MouseArrowVerticalOffset),
                                    typeof(int),
                                    typeof(NList),
                                    (typeof(int).IsValueType ? Activator.CreateInstance(typeof(int)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateMouseArrowVerticalOffset = (int)newValue;
                                    },
                                    null,
                                    null,
                                    bindable =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        return ctrl.privateMouseArrowVerticalOffset;
                                    });

        /// <summary>
        /// Horizontal counterpart of MouseArrowVerticalOffset, with the same zero default and the
        /// same unboxing cast into an int field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MouseArrowHorizontalOffsetProperty =
            BindableProperty.Create(nameof(MouseArrowHorizontalOffset),
                                    typeof(int),
                                    typeof(NList),
                                    (typeof(int).IsValueType ? Activator.CreateInstance(typeof(int)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateMouseArrowHorizontalOffset = (int)newValue;
                                    },
                                    null,
                                    null,
                                    bindable =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        return ctrl.privateMouseArrowHorizontalOffset;
                                    });

        /// <summary>
        /// The default argument depends on what ClippingArea is: a zero-initialised instance if it
        /// is a value type, null if it is a class. The creator then reports
        /// privateExpandingClippingArea instead.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ExpandingClippingAreaProperty =
            BindableProperty.Create(nameof(ExpandingClippingArea),
                                    typeof(ClippingArea),
                                    typeof(NList),
                                    (typeof(ClippingArea).IsValueType ? Activator.CreateInstance(typeof(ClippingArea)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateExpandingClippingArea = (ClippingArea)newValue;
                                    },
                                    null,
                                    null,
                                    bindable =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        return ctrl.privateExpandingClippingArea;
                                    });

        /// <summary>
        /// Integer gap with a 0 default argument. It follows the same unbox-and-store pattern as
        /// the other int properties below.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ColumnUnitGapProperty =
            BindableProperty.Create(nameof(ColumnUnitGap),
                                    typeof(int),
                                    typeof(NList),
                                    (typeof(int).IsValueType ? Activator.CreateInstance(typeof(int)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateColumnUnitGap = (int)newValue;
                                    },
                                    null,
                                    null,
                                    bindable =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        return ctrl.privateColumnUnitGap;
                                    });

        /// <summary>
        /// Integer gap stored in privateGroupUnitGap. The XAML example sets it to 20.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty GroupUnitGapProperty =
            BindableProperty.Create(nameof(GroupUnitGap),
                                    typeof(int),
                                    typeof(NList),
                                    (typeof(int).IsValueType ? Activator.CreateInstance(typeof(int)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateGroupUnitGap = (int)newValue;
                                    },
                                    null,
                                    null,
                                    bindable =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        return ctrl.privateGroupUnitGap;
                                    });

        /// <summary>
        /// Integer gap stored in privateTitleUnitGap, with the same 0 default argument and creator
        /// pattern.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TitleUnitGapProperty =
            BindableProperty.Create(nameof(TitleUnitGap),
                                    typeof(int),
                                    typeof(NList),
                                    (typeof(int).IsValueType ? Activator.CreateInstance(typeof(int)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateTitleUnitGap = (int)newValue;
                                    },
                                    null,
                                    null,
                                    bindable =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        return ctrl.privateTitleUnitGap;
                                    });

        /// <summary>
        /// The float default argument evaluates to 0f. SetBaseGeometry uses ItemFocusScaleValue for
        /// both the X and Y scale when the focused item has no view yet, so this value directly
        /// sets the zoom scale in that case.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ItemFocusScaleValueProperty =
            BindableProperty.Create(nameof(ItemFocusScaleValue),
                                    typeof(float),
                                    typeof(NList),
                                    (typeof(float).IsValueType ? Activator.CreateInstance(typeof(float)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateItemFocusScaleValue = (float)newValue;
                                    },
                                    null,
                                    null,
                                    bindable =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        return ctrl.privateItemFocusScaleValue;
                                    });

        /// <summary>
        /// Float property stored in privateItemEditModeSelectedScale. The default argument is 0f
        /// and the creator returns the field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ItemEditModeSelectedScaleProperty =
            BindableProperty.Create(nameof(ItemEditModeSelectedScale),
                                    typeof(float),
                                    typeof(NList),
                                    (typeof(float).IsValueType ? Activator.CreateInstance(typeof(float)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateItemEditModeSelectedScale = (float)newValue;
                                    },
                                    null,
                                    null,
                                    bindable =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        return ctrl.privateItemEditModeSelectedScale;
                                    });

        /// <summary>
        /// NList derives from Component, so Component is a class and the default argument evaluates
        /// to null. The callback stores the given component reference as-is.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty EditModeArrowPrevProperty =
            BindableProperty.Create(nameof(EditModeArrowPrev),
                                    typeof(Component),
                                    typeof(NList),
                                    (typeof(Component).IsValueType ? Activator.CreateInstance(typeof(Component)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateEditModeArrowPrev = (Component)newValue;
                                    },
                                    null,
                                    null,
                                    bindable =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        return ctrl.privateEditModeArrowPrev;
                                    });

        /// <summary>
        /// Counterpart of EditModeArrowPrev, stored in privateEditModeArrowNext, with a null
        /// default argument.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty EditModeArrowNextProperty =
            BindableProperty.Create(nameof(EditModeArrowNext),
                                    typeof(Component),
                                    typeof(NList),
                                    (typeof(Component).IsValueType ? Activator.CreateInstance(typeof(Component)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateEditModeArrowNext = (Component)newValue;
                                    },
                                    null,
                                    null,
                                    bindable =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        return ctrl.privateEditModeArrowNext;
                                    });

        /// <summary>
        /// Integer gap stored in privateEditModeFocusedItemUnitGap, using the same zero default and
        /// unboxing cast as the other gaps.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty EditModeFocusedItemUnitGapProperty =
            BindableProperty.Create(nameof(EditModeFocusedItemUnitGap),
                                    typeof(int),
                                    typeof(NList),
                                    (typeof(int).IsValueType ? Activator.CreateInstance(typeof(int)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateEditModeFocusedItemUnitGap = (int)newValue;
                                    },
                                    null,
                                    null,
                                    bindable =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        return ctrl.privateEditModeFocusedItemUnitGap;
                                    });

        /// <summary>
        /// Integer gap stored in privateEditModeIndicatorUnitGap, using the same pattern.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty EditModeIndicatorUnitGapProperty =
            BindableProperty.Create(nameof(EditModeIndicatorUnitGap),
                                    typeof(int),
                                    typeof(NList),
                                    (typeof(int).IsValueType ? Activator.CreateInstance(typeof(int)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateEditModeIndicatorUnitGap = (int)newValue;
                                    },
                                    null,
                                    null,
                                    bindable =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        return ctrl.privateEditModeIndicatorUnitGap;
                                    });

        /// <summary>
        /// Extents value stored by reference in privateUnitPadding. The default argument is null if
        /// Extents is a class and a zeroed value if it is a struct.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty UnitPaddingProperty =
            BindableProperty.Create(nameof(UnitPadding),
                                    typeof(Extents),
                                    typeof(NList),
                                    (typeof(Extents).IsValueType ? Activator.CreateInstance(typeof(Extents)) : null),
                                    BindingMode.OneWay,
                                    null,
                                    (bindable, oldValue, newValue) =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        ctrl.privateUnitPadding = (Extents)newValue;
                                    },
                                    null,
                                    null,
                                    bindable =>
                                    {
                                        NList ctrl = (NList)bindable;
                                        return ctrl.privateUnitPadding;
                                    });

        /// <summary>
        /// Static, so a single counter starting at 0 is shared by all NList instances rather than
        /// kept per list.
        /// </summary>
        private static int debugIndex = 0;
        /// <summary>
        /// Static value starting at 100000, shared across every NList instance.
        /// </summary>
        private static int g_uid = 100000;

        /// <summary>
        /// Two read-only int and uint pairs, one named for mouse input and one for touch. Being
        /// static, both are shared by every instance.
        /// </summary>
        private static readonly (int, uint) FlickSpecForMouse = new(50, 750);
        private static readonly (int, uint) FlickSpecForTouch = new(200, 2000);
        private static readonly int tmp = 0;

        /// <summary>
        /// Static, so it can refer to at most one NList at a time, however many lists exist. It
        /// starts as null.
        /// </summary>
        static NList currentEditModeInstance = null;


        /**
     * @brief Converts the group index and the item index to the position among list items
     * @param linearIndex The position index, or -1 if the indices are out of range.
     * @param groupIndex The group index.
     * @param itemIndex The item index.
     */
        void ConvertIndexToLinear(out int linearIndex, int groupIndex, int itemIndex)
        {
            // The result is itemIndex plus the item counts of every earlier group.
            // ownBridge.GetItemCount is called once per preceding group, so the cost grows with
            // groupIndex. Example: groups of 3, 5 and 2 items with groupIndex 2 and itemIndex 1
            // give 1 + 3 + 5 = 9.
            int groupCount = ownBridge.GetGroupCount();

            // The group range is checked first so that GetItemCount below is only asked about a
            // group that exists. A list with zero groups always yields -1.
            if (groupIndex < 0 || groupCount == 0 || groupIndex >= groupCount)
            {
                linearIndex = -1;
                return;
            }

            // An empty group makes every itemIndex invalid. A request for a position inside an
            // empty group therefore also returns -1.
            int itemCount = ownBridge.GetItemCount(groupIndex);
            if (itemIndex < 0 || itemCount == 0 || itemIndex >= itemCount)
            {
                linearIndex = -1;
                return;
            }

            if (itemIndex >= itemCount)
            {
                linearIndex = itemCount - 1;
            }
            else
            {
                // Start from the position within the group, then add the sizes of the earlier
                // groups.
                linearIndex = itemIndex;
            }
            //accumulate item indices in each prev groups
            for (int i = 0; i < groupIndex; i++)
            {
                // Each earlier group adds its whole item count, and groups after groupIndex are
                // not counted. The result therefore stays below the total item count; with groups
                // of 3, 5 and 2 the largest value is 9.
                linearIndex += ownBridge.GetItemCount(i);
            }
        }

        /**
         * @brief Updates the geometry of the zoom item according to the focused view.
         * @param[in] focusedView The item
         * @param[in] groupIndex The index of the item group
         * @param[in] itemIndex The index of the item
         * @precondition None
         * @postcondition None
         */
        void SetBaseGeometry(FluxView focusedView, int groupIndex, int itemIndex)
        {
            // Size and scale come from one of two sources: the live view if one exists, or the
            // size ownBridge expects for that index if the item has not been created.
            int itemWidth, itemHeight;
            float itemWorldScaleX, itemWorldScaleY;

            if (focusedView == null)
            {
                // the item of the index is not created
                // calculate geometry using item template

                UnitSize itemUnitSize = ownBridge.ExpectedItemUnitSize(groupIndex, itemIndex);
                // With no unit size, the expected width is used for both sides, which gives a
                // square. For example, an expected width of 300 produces a 300 by 300 rectangle.
                if (itemUnitSize == null)
                {
                    // the list item template doesn't have unit size
                    // use the item width of the template
                    itemWidth = itemHeight = ownBridge.GetExpectedWidth(groupIndex, itemIndex);
                }
                else
                {
                    // Unit sizes are converted to pixels through DisplayMetrics, so both branches
                    // pass pixel sizes to GraphicZoomManager.
                    itemWidth = DisplayMetrics.Instance.UnitToPixel(itemUnitSize.Width);
                    itemHeight = DisplayMetrics.Instance.UnitToPixel(itemUnitSize.Height);
                }

                // With no view there is no world scale to read, so the focus scale value is used
                // for both axes.
                itemWorldScaleX = ItemFocusScaleValue;
                itemWorldScaleY = ItemFocusScaleValue;
            }
            else
            {
                // don't need to calculate geometry
                // use geometry of the indicated item

                itemWidth = (int)focusedView.SizeWidth;
                // The casts truncate the float sizes, so a width of 300.7 becomes 300.
                itemHeight = (int)focusedView.SizeHeight;
                // WorldScale includes scaling inherited from parent views, so an item already
                // enlarged on screen reports that larger scale.
                itemWorldScaleX = focusedView.WorldScale.X;
                itemWorldScaleY = focusedView.WorldScale.Y;
            }

            // The position always comes from focusFollowingView, even when focusedView is given,
            // so only the size and scale depend on the item. The rectangle is centred there: a
            // screen position of (960, 540) and a 400 by 300 item give a top-left of (760, 390).
            // Integer division drops the remainder, so an odd width of 401 shifts by 200.
            GraphicZoomManager.WriteGeometryInfo(
                    focusFollowingView.ScreenPosition.X - (itemWidth / 2),
                    focusFollowingView.ScreenPosition.Y - (itemHeight / 2),
                    itemWidth,
                    itemHeight,
                    itemWorldScaleX,
                    itemWorldScaleY,
                    true
                    );
        }
    }
}
