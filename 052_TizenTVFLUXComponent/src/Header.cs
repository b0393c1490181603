using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace Tizen.TV.FLUX.Component
{

    /// <summary>
    /// This defines the attributes of the preset provided to configure the Tizen.TV.FLUX.Component.Header.
    /// C_Header_01 is provided as a preset template by default.
    /// C_Header_01 is a <em style="color:red">Header</em> with a <em style="color:red">Main Header</em> and a <em style="color:red">Sub Header</em>.<br/>
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    public class Header : Component
    {
        /// <summary>
        /// This is set once in Initialize and cleared in Dispose. Between those two points it is
        /// never null.
        /// </summary>
        private HeaderPreset headerPreset;
        /// <summary>
        /// This starts as true, so backgrounds stretch to the UI area unless ExpandBgWidthToUIArea
        /// is set to false.
        /// </summary>
        private bool privateExpandBgWidthToUIArea { get; set; } = true;

        /// <summary>
        /// Creates a Header with a default preset.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public Header() : base("C_Header_01", null) => Initialize();

        /// <summary>
        /// Creates a Header with a specific preset.
        /// </summary>
        /// <param name="preset">The type of header</param>
        /// <since_tizen> 9 </since_tizen>
        public Header(string preset = "C_Header_01") : base(preset, null) => Initialize();

        /// <summary>
        /// This gets, sets, and binds main headers.
        /// <example>
        /// <code>
        /// C_Header_01 is a Header with a MainHeader and a SubHeader.
        /// [C_Header_01] where set "Oven" in the [Text]. <br/>
        /// [C_Header_01] where set "Oven settings" in the [SubText]. <br/>
        /// [C_Header_01]<br/>
        /// -------------------------------<br/>
        /// -   [MainHeader]    ▨ [Oven]   -<br/>
        /// -   [SubHeader]     [Oven settings] -<br/>
        /// -------------------------------<br/>
        /// </code>
        /// </example>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// This gets, sets, and binds sub headers.
        /// <example>
        /// <code>
        /// C_Header_01 is a Header with a MainHeader and a SubHeader.<br/>
        /// [C_Header_01] where set "Oven" in the [Text]. <br/>
        /// [C_Header_01] where set "Oven settings" in the [SubText]. <br/>
        /// [C_Header_01]<br/>
        /// -------------------------------<br/>
        /// -   [MainHeader]    ▨ [Oven]   -<br/>
        /// -   [SubHeader]     [Oven settings] -<br/>
        /// -------------------------------<br/>
        /// <br/>
        /// expandBgWidthToUIArea is false.<br/>
        /// 
        /// ┌----------------------------┐<br/>
        /// |┌----------------------------┐| Display                  <br/>
        /// ||┌────────────────────────┐  || <-- Maximum width 1920  <br/>
        /// |||                        │  |+ <-- Display            <br/>
        /// |||                        │  |+ <-- Include the width of the UIArea <br/>
        /// |||                        │  |+ <-- You can use the width to align the component <br/>
        /// ||└────────────────────────┘  || <-- The width of the component is limited by the width of the UI area.<br/>
        /// ||┌────────────────────────┐  || <-- UI Area                    <br/>
        /// |||32┌--------------------┐32│| <-- UI Area - HorizintalMargin * 2                     <br/>
        /// |||  |                    |  |+ <-- Component                      <br/>
        /// |||24|                    |24│| <-- Component - Horizontal Padding * 2                 <br/>
        /// |||  |                    |  |+ <-- Object and Contents            <br/>
        /// |||  |                    |  |+ <-- Content itself                 <br/>
        /// |||32└--------------------┘32│| <-- Component + Horizontal Padding * 2                   <br/>
        /// ||└────────────────────────┘  || <-- Component + Horizontal Margin instead of UI area    <br/>
        /// |└─────────────────────────┘   <br/>
        /// └─────────────────────────────┘ <br/>
        /// 
        /// expandBgWidthToUIArea is true.<br/>
        /// 
        /// ┌----------------------------┐<br/>
        /// |┌----------------------------┐| Display                  <br/>
        /// ||┌----------------------------┐  || <br/>
        /// |||32┌------------------------┐32│|                        <br/>
        /// |||  |                        |  |+ <-- Component          <br/> 
        /// |||24|                        |24│| <-- Component - Horizontal Padding * 2      <br/>
        /// |||  |                        |  |+ <-- Object and Contents                   <br/>
        /// |||  |                        |  |+ <-- Content itself                        <br/>
        /// |||32└------------------------┘32│|                        <br/>
        /// ||└----------------------------┘  || <-- Component + Horizontal Padding * 2      <br/>
        /// ||┌----------------------------┐  || <br/>
        /// ||| ▨ Oven                     │  || <-- The component takes up the entire screen <br/>
        /// ||| ☐ Oven settings            │  || <--                    <br/>
        /// ||└----------------------------┘  || <br/>
        /// ||┌----------------------------┐  || <-- UI Area                <br/>
        /// |└----------------------------┘   <br/>
        /// └------------------------------┘ <br/>
        /// </code>
        /// </example>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public string SubText
        {
            get => (string)GetValue(SubTextProperty);
            set => SetValue(SubTextProperty, value);
        }

        /// <summary>
        /// This gets, sets, and binds MainIcon.<br/>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public string MainIcon
        {
            get => (string)GetValue(MainIconProperty);
            set => SetValue(MainIconProperty, value);
        }

        /// <summary>
        /// This gets, sets, and binds whether to extend the width of the component to the UI area. <br/>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public bool ExpandBgWidthToUIArea
        {
            get => (bool)GetValue(ExpandBgWidthToUIAreaProperty);
            set => SetValue(ExpandBgWidthToUIAreaProperty, value);
        }

        /// <summary>
        /// The ComponentArea
        /// </summary>
        public FluxView ComponentArea { get => headerPreset.AdditionalArea; }

        /// <summary>
        /// The FunctionArea
        /// </summary>
        public FluxView FunctionArea { get => headerPreset.FunctionArea; }

        /// <summary>
        /// You can set a list of <em style="color:red">ComponentBase</em> to this properties. <br/>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <value>Binds the list<ComponentBase> to AdditionalAreaContent</value>
        public List<ComponentBase> AdditionalAreaContent { set => SetValue(AdditionalAreaContentProperty, value); }

        /// <summary>
        /// You can set a <em style="color:red">UnitSize</em> to this properties. <br/>
        /// </summary>
        /// <value>Binds the UnitSize to AdditionalAreaUnitSize</value>
        public UnitSize AdditionalAreaUnitSize { set => SetValue(AdditionalAreaUnitSizeProperty, value); }

        /// <summary>
        /// You can set a list of <em style="color:red">ComponentBase</em> to this properties. <br/>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <value>Binds the list<ComponentBase> to FunctionAreaContent</value>
        public List<ComponentBase> FunctionAreaContent { set => SetValue(FunctionAreaContentProperty, value); }

        /// <summary>
        /// You can set a <em style="color:red">UnitSize</em> to this properties. <br/>
        /// </summary>
        /// <value>Binds the UnitSize to FunctionAreaUnitSize</value>
        public UnitSize FunctionAreaUnitSize { set => SetValue(FunctionAreaUnitSizeProperty, value); }

        /// <summary>
        /// This gets, sets, and binds the ComponentBase corresponding to the header.<br/>
        /// <example>
        /// <code>
        /// If you want to customize the subheader, you can bind the component you've created to this attribute. <br/>
        /// </code>
        /// </example>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public ComponentBase SubHeaderContent { set => SetValue(SubHeaderContentProperty, value); }

        /// <summary>
        /// This gets, sets, and binds the alignment of the main header.<br/>
        /// <example>
        /// <code>
        /// The rectangle below is the component area, where you can control the behavior of the alignment of the main header.
        /// --------------------------
        /// |  [MainHeader]  | 
        /// |  [SubHeader]   |
        /// --------------------------
        /// </code>
        /// </example>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public Aligns MainHeaderAlignment { set => SetValue(MainHeaderAlignmentProperty, value); }

        /// <summary>
        /// This gets, sets, and binds the alignment of the sub header.<br/>
        /// <example>
        /// <code>
        /// The rectangle below is the component area, where you can control the behavior of the alignment of the sub header.
        /// --------------------------
        /// |  [MainHeader]  | 
        /// |  [SubHeader]   |
        /// --------------------------
        /// </code>
        /// </example>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public Aligns SubHeaderAlignment { set => SetValue(SubHeaderAlignmentProperty, value); }

        /// <summary>
        /// Binding the space between Items in AdditionalArea.<br/>
        /// <example>
        /// <code>
        /// 
        /// ------------------------------------------------------------------
        /// |   MainHeader  Component Area  ▨ a ᐧ b ᐧ c   FunctionArea ▨ e f g|
        /// |   SubHeader   Component Area    ᐧ d         FunctionArea   h i j|
        /// ------------------------------------------------------------------
        /// 
        /// </code>
        /// </example>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public int AdditionalAreaItemGap { set => SetValue(AdditionalAreaItemGapProperty, value); }

        /// <summary>
        /// Binding the space between Items in FunctionArea.<br/>
        /// <example>
        /// <code>
        /// 
        /// ------------------------------------------------------------------
        /// |   MainHeader  Component Area  ▨ a ᐧ b ᐧ c   FunctionArea ▨ e f g|
        /// |   SubHeader   Component Area    ᐧ d         FunctionArea   h i j|
        /// ------------------------------------------------------------------
        /// 
        /// </code>
        /// </example>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public int FunctionAreaItemGap { set => SetValue(FunctionAreaItemGapProperty, value); }

        /// <summary>
        /// This makes it possible to bind the properties of the defined internal element, captured Text, as a PropertyMap instead of the Text itself.
        /// You can also bind any properties for that defined captured Text.
        /// However, you should be aware that changing the properties that are supported when the element is defined can cause unexpected results.
        /// To be aware of results, see the description of the attributes provided by Text.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public Dictionary<string, object> MainIconPropertyMap { set => SetValue(MainIconPropertyMapProperty, value); }

        /// <summary>
        /// This makes it possible to bind the properties of the defined internal element, captured Text, as a PropertyMap instead of the MainHeader itself.
        /// You can also bind any properties for that defined captured MainHeader.
        /// However, you should be aware that changing the properties that are supported when the element is defined can cause unexpected results.
        /// To be aware of results, see the description of the attributes provided by MainHeader.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public Dictionary<string, object> MainTextPropertyMap { set => SetValue(MainTextPropertyMapProperty, value); }

        /// <summary>
        /// This makes it possible to bind the properties of the defined internal element SubHeader as a PropertyMap instead of the SubHeader itself.
        /// You can also bind any properties for that defined captured SubHeader.
        /// However, you should be aware that changing the properties that are supported when the element is defined can cause unexpected results.
        /// To be aware of results, see the description of the attributes provided by SubHeader.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public Dictionary<string, object> SubTextPropertyMap { set => SetValue(SubTextPropertyMapProperty, value); }

        /// <summary>
        /// The getter returns null when the preset has no main text element. Setting the value then
        /// has no effect.
        /// </summary>
        private string privateText { get => headerPreset.MainText?.Text;
            set { if (headerPreset.MainText != null) 
                { headerPreset.MainText.Text = value; 
                } }
        }

        /// <summary>
        /// The getter returns null when the preset has no subtext element. Setting the value then
        /// has no effect.
        /// </summary>
        private string privateSubText { get => headerPreset.SubText?.Text;
            set { if (headerPreset.SubText != null)
                { headerPreset.SubText.Text = value;
                } }
        }

        private string privateMainIcon { get => headerPreset.Icon?.ResourceUrl;
            // If the preset has no icon element, the value is ignored. Visibility is then never
            // changed.
            set { if (headerPreset.Icon != null) 
                { headerPreset.Icon.ResourceUrl = value;
                    

                    // A null or empty URL hides the icon instead of leaving an empty image in the
                    // layout. Any other value shows it again.
                    if (string.IsNullOrEmpty(value)) { headerPreset.Icon.Hide(); }
                    else { headerPreset.Icon.Show(); }                    
                } }
        }

        private List<ComponentBase> privateAdditionalAreaContent { 
            set { 
                if (headerPreset.AdditionalArea != null)
                {
                    // A null list adds nothing. It does not clear the area either; items that were
                    // added earlier stay.
                    if (value == null) return;
                    // Items are appended in list order. Each new list is added after the items
                    // already there, so assigning twice shows both sets.
                    foreach(var component in value)
                    {
                        headerPreset.AdditionalArea.Add(component);
                    }
                    
                } 
            }
        }

        private UnitSize privateAdditionalAreaUnitSize {
            // Ignored when the preset has no additional area.
            set { if (headerPreset.AdditionalArea != null) { headerPreset.AdditionalArea.UnitSize = value; } }
        }

        private List<ComponentBase> privateFunctionAreaContent { 
            set { 
                if (headerPreset.FunctionArea != null)
                {
                    // Same rule as the additional area: null is ignored and new items are
                    // appended, never replacing earlier ones.
                    if (value == null) return;
                    foreach (var component in value)
                    {
                        headerPreset.FunctionArea.Add(component);
                    }
                } 
            }
        }

        private UnitSize privateFunctionAreaUnitSize
        {
            // Ignored when the preset has no function area.
            set { if (headerPreset.FunctionArea != null) { headerPreset.FunctionArea.UnitSize = value; } }
        }

        private ComponentBase privateSubHeaderContent
        {
            // The custom subheader is added to the "SubHeader" layout, next to its existing
            // children. If the preset has no such layout, the value is silently dropped. Each
            // assignment adds one more child.
            set { (GetElement("SubHeader") as Layout)?.Add(value); }
        }

        private Aligns privateMainHeaderAlignment
        {
            // Only applies when the preset's "MainHeader" element is a Layout; any other element
            // type leaves the alignment unchanged.
            set { if (GetElement("MainHeader") is Layout layout) { layout.LayoutParam.Align = value; } }
        }

        private Aligns privateSubHeaderAlignment
        {
            // Only applies when the preset's "SubHeader" element is a Layout; any other element
            // type leaves the alignment unchanged.
            set { if (GetElement("SubHeader") is Layout layout) { layout.LayoutParam.Align = value; } }
        }

        private int privateAdditionalAreaItemGap
        {
            // The gap is set on the area's layout parameters. For example, a value of 16 places 16
            // units between each pair of items.
            set { if (headerPreset.AdditionalArea != null) { headerPreset.AdditionalArea.LayoutParam.ItemGap = value; } }
        }

        private int privateFunctionAreaItemGap
        {
            // The gap is set on the area's layout parameters, as for the additional area.
            set { if (headerPreset.FunctionArea != null) { headerPreset.FunctionArea.LayoutParam.ItemGap = value; } }
        }

        private Dictionary<string, object> privateMainIconPropertyMap
        {
            set
            {
                // Nothing happens when the preset has no icon element or the map is null.
                if (headerPreset.Icon != null)
                {
                    if (value == null) return;
                    foreach (KeyValuePair<string, object> kvPair in value)
                    {
                        if (headerPreset.Icon.CanBeChanged(kvPair.Key) == false)
                        {
                            value.Remove(kvPair.Key);
                        }
                    }
                    headerPreset.Icon.SetProperty(value);
                }
            }
        }

        private Dictionary<string, object> privateMainTextPropertyMap
        {
            set
            {
                // Nothing happens when the preset has no main text element or the map is null.
                if (headerPreset.MainText != null)
                {
                    if (value == null) return;
                    foreach (KeyValuePair<string, object> kvPair in value)
                    {
                        if (headerPreset.MainText.CanBeChanged(kvPair.Key) == false)
                        {
                            value.Remove(kvPair.Key);
                        }
                    }
                    headerPreset.MainText.SetProperty(value);
                }
            }
        }

        private Dictionary<string, object> privateSubTextPropertyMap
        {
            set
            {
                // Nothing happens when the preset has no subtext element or the map is null.
                if (headerPreset.SubText != null)
                {
                    if (value == null) return;
                    foreach (KeyValuePair<string, object> kvPair in value)
                    {
                        if (headerPreset.SubText.CanBeChanged(kvPair.Key) == false)
                        {
                            value.Remove(kvPair.Key);
                        }
                    }
                    headerPreset.SubText.SetProperty(value);
                }
            }
        }

        protected override void Dispose(DisposeTypes type)
        {

            // A second Dispose call returns here, so the base is never disposed twice.
            if (disposed) { return; }
            base.Dispose(type);

            // The preset reference is dropped after the base disposal. Members that read
            // `headerPreset`, such as the area getters and UpdateLayout, must not be used after
            // this point.
            headerPreset = null;
        }

        /// <summary>
        /// Call this method after calling SetInternalSize method to update the internal components.
        /// Otherwise, the changed internal size will not be applied.<br/>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public override void UpdateLayout()
        {
            // The base layout runs first so that `UnitSizeWidth` holds the current width before it
            // is copied to the backgrounds.
            base.UpdateLayout();

            // When the flag is true, both backgrounds take the UI area width from PolicyManager,
            // so they can extend past the header's own width. When it is false, they match the
            // header.
            if (ExpandBgWidthToUIArea)
            {
                // A preset may omit either background. A missing one is skipped rather than
                // failing the whole layout pass.
                if (headerPreset.MainHeaderBg != null)
                {
                    headerPreset.MainHeaderBg.UnitSizeWidth = PolicyManager.Instance.UIAreaUnitSize.Width;
                }
                if (headerPreset.SubHeaderBg != null)
                {
                    headerPreset.SubHeaderBg.UnitSizeWidth = PolicyManager.Instance.UIAreaUnitSize.Width;
                }
            }
            else
            {
                if (headerPreset.MainHeaderBg != null)
                {
                    headerPreset.MainHeaderBg.UnitSizeWidth = UnitSizeWidth;
                }
                if (headerPreset.SubHeaderBg != null)
                {
                    headerPreset.SubHeaderBg.UnitSizeWidth = UnitSizeWidth;
                }
            }
        }

        /// <since_tizen> 9 </since_tizen>
        protected override void OnHighContrastChanged(object sender, EventArgs e) { }


        private void Initialize()
        {
            // The base constructor stores the created preset in `preset`. Any preset that is not a
            // HeaderPreset is rejected here, so every other member can read `headerPreset` without
            // a null check for as long as the Header is alive.
            headerPreset = preset as HeaderPreset;
            if (headerPreset == null)
                throw new ArgumentNullException($"preset was wrong : {preset}");
            // The header always fills its parent's width. UpdateLayout then sizes the backgrounds
            // from either this width or the UI area width.
            LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
        }

        /// <summary>
        /// Text property identifies the Text property of Header control.
        /// </summary>
        /// <remarks> Identifies the  <see cref="Text"/> </remarks>
        /// <code>
        /// C_Header_01 is a Header with a MainHeader and a SubHeader.
        /// [C_Header_01] where set "Oven" in the [Text]. <br/>
        /// [C_Header_01] where set "Oven settings" in the [SubText]. <br/>
        /// [C_Header_01]
        /// -------------------------------
        /// -   [MainHeader]    ▨ [Oven]   -
        /// -   [SubHeader]     [Oven settings] -
        /// -------------------------------
        /// </code>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Header), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var header = (Header)bindable;
            header.privateText = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var header = (Header)bindable;
            return header.privateText;
        });

        /// <summary>
        /// SubText property identifies the SubText property of Header control.
        /// </summary>
        /// <remarks> Identifies the  <see cref="SubText"/> </remarks>
        /// <code>
        /// C_Header_01 is a Header with a MainHeader and a SubHeader.
        /// [C_Header_01] where set "Oven" in the [Text]. <br/>
        /// [C_Header_01] where set "Oven settings" in the [SubText]. <br/>
        /// [C_Header_01]
        /// -------------------------------
        /// -   [MainHeader]    ▨ [Oven]   -
        /// -   [SubHeader]     [Oven settings] -
        /// -------------------------------
        /// <br/>
        /// expandBgWidthToUIArea is false.
        /// <br/>
        /// ┌----------------------------┐
        /// |┌----------------------------┐|< Display                  
        /// ||┌────────────────────────┐  ||< Maximum width 1920  
        /// |||                        │  |+< Display            
        /// |||                        │  |+< Include the width of the UIArea 
        /// |||                        │  |+< You can use the width to align the component 
        /// ||└────────────────────────┘  ||< The width of the component is limited by the width of the UI area.
        /// ||┌────────────────────────┐  ||< UI Area                    
        /// |||32┌--------------------┐32│|< UI Area - HorizintalMargin * 2                     
        /// |||  |                    |  |+< Component                      
        /// |||24|                    |24│|< Component - Horizontal Padding * 2                 
        /// |||  |                    |  |+< Object and Contents            
        /// |||  |                    |  |+< Content itself                 
        /// |||32└--------------------┘32│|< Component + Horizontal Padding * 2                   
        /// ||└────────────────────────┘  ||< Component + Horizontal Margin instead of UI area    
        /// |└─────────────────────────┘   
        /// └─────────────────────────────┘ 
        /// <br/>
        /// exponadBgWidthToUIArea is true.
        /// <br/>
        /// ┌----------------------------┐
        /// |┌----------------------------┐|< Display                  
        /// ||┌----------------------------┐  ||<br> 
        /// |||32┌------------------------┐32│|                                 
        /// |||  |                        |  |+< Component         
        /// |||24|                        |24│|< Component - Horizontal Padding * 2     
        /// |||  |                        |  |+< Object and Contents                   
        /// |||  |                        |  |+< Content itself                        
        /// |||32└------------------------┘32│|                        
        /// ||└----------------------------┘  ||< Component + Horizontal Padding * 2      
        /// ||┌----------------------------┐  ||<br> 
        /// ||| ▨ Oven                     │  ||< The component takes up the entire screen 
        /// ||| ☐ Oven settings            │  ||<                    
        /// ||└----------------------------┘  ||<br> 
        /// ||┌----------------------------┐  ||< UI Area                
        /// |└----------------------------┘   
        /// └------------------------------┘ 
        /// </code>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SubTextProperty = BindableProperty.Create(nameof(SubText), typeof(string), typeof(Header), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var header = (Header)bindable;
            header.privateSubText = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var header = (Header)bindable;
            return header.privateSubText;
        });

        /// <summary>
        /// MainIcon identifies the MainIcon property of Header control.
        /// </summary>
        /// <remarks> Identifies the  <see cref="MainIcon"/> </remarkss>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainIconProperty = BindableProperty.Create(nameof(MainIcon), typeof(string), typeof(Header), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var header = (Header)bindable;
            header.privateMainIcon = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var header = (Header)bindable;
            return header.privateMainIcon;
        });

        /// <summary>
        /// AdditionalAreaContent identifies the AdditionalAreaContent property of Header control.
        /// </summary>
        /// <remarks> Identifies the  <see cref="AdditionalAreaContent"/> </remarks>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AdditionalAreaContentProperty = BindableProperty.Create(nameof(AdditionalAreaContent), typeof(List<ComponentBase>), typeof(Header), default(List<ComponentBase>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var header = (Header)bindable;
            // Content, unit size, gap, alignment and property-map properties are write-only. They
            // have no defaultValueCreator, so reading them back through GetValue gives the type
            // default, not the element's state.
            header.privateAdditionalAreaContent = (List<ComponentBase>)newValue;
        });

        /// <summary>
        /// AdditionalAreaUnitSize identifies the AdditionalAreaUnitSize property of Header control.
        /// </summary>
        /// <remarks> Identifies the  <see cref="AdditionalAreaUnitSize"/> </remarks>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AdditionalAreaUnitSizeProperty = BindableProperty.Create(nameof(AdditionalAreaUnitSize), typeof(UnitSize), typeof(Header), default(UnitSize), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var header = (Header)bindable;
            header.privateAdditionalAreaUnitSize = (UnitSize)newValue;
        });

        /// <summary>
        /// FunctionAreaContent identifies the FunctionAreaContent property of Header control.
        /// </summary>
        /// <remarks> Identifies the  <see cref="FunctionAreaContent"/> </remarks>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty FunctionAreaContentProperty = BindableProperty.Create(nameof(FunctionAreaContent), typeof(List<ComponentBase>), typeof(Header), default(List<ComponentBase>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var header = (Header)bindable;
            header.privateFunctionAreaContent = (List<ComponentBase>)newValue;
        });

        /// <summary>
        /// FunctionAreaUnitSize identifies the FunctionAreaUnitSize property of Header control.
        /// </summary>
        /// <remarks> Identifies the  <see cref="FunctionAreaUnitSize"/> </remarks>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty FunctionAreaUnitSizeProperty = BindableProperty.Create(nameof(FunctionAreaUnitSize), typeof(UnitSize), typeof(Header), default(UnitSize), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var header = (Header)bindable;
            header.privateFunctionAreaUnitSize = (UnitSize)newValue;
        });

        /// <summary>
        /// SubHeaderContent identifies the SubHeaderContent property of Header control.
        /// </summary>
        /// <remarks> Identifies the  <see cref="SubHeaderContent"/> </remarks>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SubHeaderContentProperty = BindableProperty.Create(nameof(SubHeaderContent), typeof(ComponentBase), typeof(Header), default(ComponentBase), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var header = (Header)bindable;
            header.privateSubHeaderContent = (ComponentBase)newValue;
        }, defaultValueCreator: null);

        /// <summary>
        /// MainHeaderAlignment identifies the MainHeaderAlignment property of Header control.
        /// </summary>
        /// <remarks> Identifies the  <see cref="MainHeaderAlignment"/> </remarks>
        /// <code>
        /// The rectangle below is the component area, where you can control the behavior of the alignment of the main header.
        /// --------------------------
        /// |  [MainHeader]  | 
        /// |  [SubHeader]   |
        /// --------------------------
        /// </code>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainHeaderAlignmentProperty = BindableProperty.Create(nameof(MainHeaderAlignment), typeof(Aligns), typeof(Header), default(Aligns), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var header = (Header)bindable;
            header.privateMainHeaderAlignment = (Aligns)newValue;
        }, defaultValueCreator: null);

        /// <summary>
        /// SubHeaderAlignment identifies the SubHeaderAlignment property of Header control.
        /// </summary>
        /// <remarks> Identifies the  <see cref="SubHeaderAlignment"/> </remarks>
        /// <code>
        /// The rectangle below is the component area, where you can control the behavior of the alignment of the sub header.
        /// --------------------------
        /// |  [MainHeader]  | 
        /// |  [SubHeader]   |
        /// --------------------------
        /// </code>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SubHeaderAlignmentProperty = BindableProperty.Create(nameof(SubHeaderAlignment), typeof(Aligns), typeof(Header), default(Aligns), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var header = (Header)bindable;
            header.privateSubHeaderAlignment = (Aligns)newValue;
        }, defaultValueCreator: null);

        /// <summary>
        /// AdditionalAreaItemGap identifies the AdditionalAreaItemGap property of Header control.
        /// </summary>
        /// <remarks> Identifies the  <see cref="AdditionalAreaItemGap"/> </remarks>
        /// <code> 
        /// ------------------------------------------------------------------
        /// |   MainHeader  Component Area  ▨ a ᐧ b ᐧ c   FunctionArea ▨ e f g|
        /// |   SubHeader   Component Area    ᐧ d         FunctionArea   h i j|
        /// ------------------------------------------------------------------
        /// </code>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AdditionalAreaItemGapProperty = BindableProperty.Create(nameof(AdditionalAreaItemGap), typeof(int), typeof(Header), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var header = (Header)bindable;
            header.privateAdditionalAreaItemGap = (int)newValue;
        }, defaultValueCreator: null);

        /// <summary>
        /// FunctionAreaItemGap identifies the FunctionAreaItemGap property of Header control.
        /// </summary>
        /// <remarks> Identifies the  <see cref="FunctionAreaItemGap"/> </remarks>
        /// <code> 
        /// ------------------------------------------------------------------
        /// |   MainHeader  Component Area  ▨ a ᐧ b ᐧ c   FunctionArea ▨ e f g|
        /// |   SubHeader   Component Area    ᐧ d         FunctionArea   h i j|
        /// ------------------------------------------------------------------
        /// </code>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty FunctionAreaItemGapProperty = BindableProperty.Create(nameof(FunctionAreaItemGap), typeof(int), typeof(Header), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var header = (Header)bindable;
            header.privateFunctionAreaItemGap = (int)newValue;
        }, defaultValueCreator: null);

        /// <summary>
        /// MainIconPropertyMap identifies the MainIconPropertyMap property of Header control.
        /// This allows you to bind the property of the Main Icon as a PropertyMap instead of the Main Icon itself.
        /// You can set all properties of the x_icon control available in the preset created in the xml you created as the Key attribute of the PropertyMap.
        /// <example>
        /// <code>
        /// Dictionary<string, object> MainIconMap = new Dictionary<string, object>();<br/>
        /// MainIconMap["ResourceUrl"]) = new String(Tizen.Applications.CoreUtility.ResourcePath + "your/images/or/your.png");<br/>
        /// MainIconMap["Tizen.Key.1"] = new Tizen.NUI.PropertyValue("value string");<br/>
        /// MainIconMap["Tizen.Key.2"] = new Tizen.NUI.PropertyValue(0.5f);<br/>
        /// Header header;<br/>
        /// header.MainIconPropertyMap = MainIconMap;<br/>
        /// </code>
        /// </example>
        /// </summary>
        /// <remarks> Identifies the  <see cref="MainIconPropertyMap"/> </remarks>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainIconPropertyMapProperty = BindableProperty.Create(nameof(MainIconPropertyMap), typeof(Dictionary<string, object>), typeof(Header), default(Dictionary<string, object>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var header = (Header)bindable;
            header.privateMainIconPropertyMap = (Dictionary<string, object>)newValue;
        }, defaultValueCreator: null);

        /// <summary>
        /// MainTextPropertyMap identifies the MainTextPropertyMap property of Header control.
        /// This allows you to bind the property of the MainHeader as a PropertyMap instead of the MainHeader itself.
        /// You can set all properties of the x_text control available in the preset created in the xml you created as the Key attribute of the PropertyMap.
        /// <example>
        /// <code>
        /// Dictionary<string, object> MainTextlMap = new Dictionary<string, object>();<br/>
        /// MainTextMap["Text"]) = "Main Header";<br/>
        /// MainTextMap["Tizen.Key.1"] = new Tizen.NUI.PropertyValue("value string");<br/>
        /// MainTextMap["Tizen.Key.2"] = new Tizen.NUI.PropertyValue(0.5f);<br/>
        /// Header header;<br/>
        /// header.MainIconPropertyMap = MainTextMap;<br/>
        /// </code>
        /// </example>
        /// </summary>
        /// <remarks> Identifies the  <see cref="MainTextPropertyMap"/> </remarks>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainTextPropertyMapProperty = BindableProperty.Create(nameof(MainTextPropertyMap), typeof(Dictionary<string, object>), typeof(Header), default(Dictionary<string, object>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var header = (Header)bindable;
            header.privateMainTextPropertyMap = (Dictionary<string, object>)newValue;
        }, defaultValueCreator: null);

        /// <summary>
        /// SubTextPropertyMap identifies the SubTextPropertyMap property of Header control.
        /// This allows you to bind the property of the SubHeader as a PropertyMap instead of the SubHeader itself.
        /// You can set all properties of the x_text control available in the preset created in the xml you created as the Key attribute of the PropertyMap.
        /// <example>
        /// <code>
        /// Dictionary<string, object> SubTextlMap = new Dictionary<string, object>();<br/>
        /// SubTextMap["Text"]) = "Sub Header";<br/>
        /// SubTextMap["Tizen.Key.1"] = new Tizen.NUI.PropertyValue("value string");<br/>
        /// SubTextMap["Tizen.Key.2"] = new Tizen.NUI.PropertyValue(0.5f);<br/>
        /// Header header;<br/>
        /// header.MainIconPropertyMap = SubTextMap;<br/>
        /// </code>
        /// </example>
        /// </summary>
        /// <remarks> Identifies the  <see cref="SubTextPropertyMap"/> </remarks>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SubTextPropertyMapProperty = BindableProperty.Create(nameof(SubTextPropertyMap), typeof(Dictionary<string, object>), typeof(Header), default(Dictionary<string, object>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var header = (Header)bindable;
            header.privateSubTextPropertyMap = (Dictionary<string, object>)newValue;
        }, defaultValueCreator: null);

        /// <summary>
        /// ExpandBgWidthToUIArea identifies the ExpandBgWidthToUIArea property of Header control.
        /// </summary>
        /// <remarks> Identifies the  <see cref="ExpandBgWidthToUIArea"/> </remarks>
        /// <code>
        /// expandBgWidthToUIArea is false.
        /// <br/>
        /// ┌----------------------------┐
        /// |┌----------------------------┐|< Display                  
        /// ||┌────────────────────────┐  ||< Maximum width 1920  
        /// |||                        │  |+ <Display            
        /// |||                        │  |+< Include the width of the UIArea 
        /// |||                        │  |+< You can use the width to align the component 
        /// ||└────────────────────────┘  ||< The width of the component is limited by the width of the UI area.
        /// ||┌────────────────────────┐  ||< UI Area                    
        /// |||32┌--------------------┐32│|< UI Area - HorizintalMargin * 2                     
        /// |||  |                    |  |+< Component                      
        /// |||24|                    |24│|< Component - Horizontal Padding * 2                 
        /// |||  |                    |  |+< Object and Contents            
        /// |||  |                    |  |+< Content itself                 
        /// |||32└--------------------┘32│|< Component + Horizontal Padding * 2                   
        /// ||└────────────────────────┘  ||< Component + Horizontal Margin instead of UI area    
        /// |└─────────────────────────┘   
        /// └─────────────────────────────┘ 
        /// <br/>
        /// exponadBgWidthToUIArea is true.
        /// <br/>
        /// ┌----------------------------┐
        /// |┌----------------------------┐|<Display                  
        /// ||┌----------------------------┐  ||<br> 
        /// |||32┌------------------------┐32│|                                 
        /// |||  |                        |  |+< Component         
        /// |||24|                        |24│|< Component - Horizontal Padding * 2     
        /// |||  |                        |  |+< Object and Contents                   
        /// |||  |                        |  |+< Content itself                        
        /// |||32└------------------------┘32│|                        
        /// ||└----------------------------┘  ||< Component + Horizontal Padding * 2      
        /// ||┌----------------------------┐  ||<br> 
        /// ||| ▨ Oven                     │  ||< The component takes up the entire screen 
        /// ||| ☐ Oven settings            │  ||<                    
        /// ||└----------------------------┘  ||<br> 
        /// ||┌----------------------------┐  ||< UI Area                
        /// |└----------------------------┘   
        /// └------------------------------┘ 
        /// </code>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ExpandBgWidthToUIAreaProperty = BindableProperty.Create(nameof(ExpandBgWidthToUIArea), typeof(bool), typeof(Header), default(bool), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var header = (Header)bindable;
            // This only records the flag. Backgrounds are resized on the next UpdateLayout call,
            // not when the value changes.
            header.privateExpandBgWidthToUIArea = (bool)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var header = (Header)bindable;
            return header.privateExpandBgWidthToUIArea;
        });
    }
}
