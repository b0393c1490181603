/*
 * Builds the channel-editing screen's main layout for landscape or portrait and swaps it when the
 * orientation or locale changes; the layout is created lazily through MainLayout. SetMainLayout
 * tears down the old layout first: it unregisters the PIG-variant event, hides the layout and
 * disconnects the PIG info media. It then constructs the new layout, binds a program info layout
 * to it, fills header texts and registers the event again. PIG info overlays are created on first
 * request for each variant and cached in a two-slot array, which is emptied whenever a new layout
 * is set up. Program info variants are children of ProgramInfoAreaLayout, chosen by the child
 * index that equals the variant's value. Floating check boxes, shadows and channel-number boxes
 * are added to list items, or removed from them, and are found again by class name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.UIComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.Prism.CH_Manager;

namespace Tizen.TV.App.ChannelList.ChannelManager
{

	public class LayoutManager : IChannelListViewModelBinding
	{
		/// <summary>
		/// Active main layout. It is null until MainLayout or SetMainLayout builds it, and Dispose,
		/// OnLocaleChanged and the start of each orientation switch set it back to null.
		/// </summary>
		private IChannelManagerLayout channelManagerLayout = null;
		/// <summary>
		/// Overlay cache indexed by (int)PIGInfoVariant, so Normal uses slot 0 and Locked slot 1;
		/// the length 2 matches the enum's two members.
		/// </summary>
		private IPIGInfoLayout[] pigLayouts = new IPIGInfoLayout[2];
		private IProgramInfoLayout programInfoLayout = null;

		/// <summary>
		/// Starts as NoOrientationPreference, so the first SetMainLayout call with Portrait or
		/// Landscape does not take the "already" early return.
		/// </summary>
		private Window.WindowOrientation currentWindowOrientation = Window.WindowOrientation.NoOrientationPreference;
		/// <summary>
		/// Changed only in OnPIGVariantChanged, and only after the overlay for the new variant was
		/// obtained.
		/// </summary>
		private PIGInfoVariant currentPIGInfoVariant = PIGInfoVariant.Normal;
		/// <summary>
		/// Variant1 is child index 0 of the program info area; OnProgramInfoChanged compares
		/// against this value to decide whether to relayout.
		/// </summary>
		private ProgramInfoVariant currentProgramInfoVariant = ProgramInfoVariant.Variant1;

		public Window.WindowOrientation CurrentWindowOrientation
		{
			get { return currentWindowOrientation; }
			private set
			{
				currentWindowOrientation = value;
			}
		}

		public ListBase ChannelListView
		{
			get
			{
				// Unlike MainLayout, this getter returns null rather than forcing the layout to be
				// created.
				var layout = channelManagerLayout;
				if (layout != null)
					return layout.ChannelList;

				return null;
			}
		}
		public VideoCanvasView PIG
		{
			get
			{
				var layout = channelManagerLayout;
				if (layout != null)
					return layout.PIG;

				return null;
			}
		}

		public IChannelManagerLayout MainLayout
		{
			get
			{
				// Picks the orientation Config reports. After OnLocaleChanged has reset the
				// orientation, this rebuilds the layout with fresh texts.
				if (channelManagerLayout == null)
				{
					SetMainLayout(Config.IsPortrait() ? Window.WindowOrientation.Portrait : Window.WindowOrientation.Landscape);
				}
				return channelManagerLayout;
			}
		}

		/** PIG Info layout variants which will be added below PIG video canvas
		 */
		public enum PIGInfoVariant
		{
			Normal,
			Locked,  // CH Lock message with lock icon
		};

		/// <summary>
		/// Creates the overlay for a variant on first request and caches it. The concrete class
		/// depends on the runtime type of the main layout: for example, a
		/// PortraitChannelManagerLayout with Locked gives PIGInfoPortraitLockedLayout in slot 1.
		/// Any other layout type returns null once the assert is passed.
		/// </summary>
		private IPIGInfoLayout getPIGInfoLayout(LayoutManager.PIGInfoVariant pigVariant)
		{
			if (pigLayouts[(int)pigVariant] == null)
			{
				global::System.Diagnostics.Debug.Assert(channelManagerLayout != null, "channelManagerLayout is null");
				global::System.Diagnostics.Debug.Assert(channelManagerLayout.PIGInfoAreaLayout != null, "channelManagerLayout.PIGInfoAreaLayout is null");

				Logger.Performance($"[BEGIN] PIGInfo create, variant: {pigVariant}");

				AbstractPIGInfoLayout pigInfoLayout;
				if (channelManagerLayout is MainChannelManagerLayout) //Landscape
				{
					Logger.Debug($"Creating for Landscape, variant {pigVariant}");
					if (pigVariant == LayoutManager.PIGInfoVariant.Normal)
						pigInfoLayout = new PIGInfoMainNormalLayout();
					else
						pigInfoLayout = new PIGInfoMainLockedLayout();
				}
				else if (channelManagerLayout is PortraitChannelManagerLayout) //Portait
				{
					Logger.Debug($"Creating for Portait, variant {pigVariant}");
					if (pigVariant == LayoutManager.PIGInfoVariant.Normal)
						pigInfoLayout = new PIGInfoPortraitNormalLayout();
					else
						pigInfoLayout = new PIGInfoPortraitLockedLayout();
				}
				else
				{
					global::System.Diagnostics.Debug.Assert(false, "channelManagerLayout is of unsupported type!!!");
					return null;
				}

				Logger.Performance($"[END] PIGInfo create, variant: {pigVariant}");

				Logger.Performance($"[BEGIN] PIGInfo SetLayout, variant: {pigVariant}");
				// The new overlay is attached to the PIG info area and hidden, leaving
				// OnPIGVariantChanged to decide which overlay is shown.
				pigInfoLayout.SetLayout(channelManagerLayout.PIGInfoAreaLayout);
				pigInfoLayout.GetLayout().Hide();

				pigLayouts[(int)pigVariant] = pigInfoLayout;

				Logger.Performance($"[END] PIGInfo SetLayout, variant: {pigVariant}");
			}
			return pigLayouts[(int)pigVariant];
		}

		/// <summary>
		/// Hides both cached overlays and empties their slots, so the next request builds them
		/// against the new main layout's PIG info area.
		/// </summary>
		private void ResetPIGInfoLayouts()
		{
			Logger.Debug("");
			if (pigLayouts[(int)PIGInfoVariant.Normal] != null)
			{
				pigLayouts[(int)PIGInfoVariant.Normal].GetLayout().Hide();
				pigLayouts[(int)PIGInfoVariant.Normal] = null;
			}
			if (pigLayouts[(int)PIGInfoVariant.Locked] != null)
			{
				pigLayouts[(int)PIGInfoVariant.Locked].GetLayout().Hide();
				pigLayouts[(int)PIGInfoVariant.Locked] = null;
			}
		}

		public IPIGInfoLayout PIGInfoLayout
		{
			// Reading this property creates the overlay for the current variant when its slot is
			// empty.
			get { return getPIGInfoLayout(currentPIGInfoVariant); }
		}

		/** Program Info layout variants
		 */
		private enum ProgramInfoVariant
		{
			Variant1,	// no icons
			Variant2	// with icons
		};

		/// <summary>
		/// Null until the first SetMainLayout call runs one of the setup methods.
		/// </summary>
		public IProgramInfoLayout ProgramInfoLayout
		{
			get {
				return programInfoLayout;
			}
		}

		public TextBox Selected
		{
			get
			{
				return MainLayout.selectedTextBox;
			}
		}
		public TextTileSingleLine SelectAll
		{
			get
			{
				return MainLayout.selectAllCheckBox;
			}
		}

		public LayoutManager()
		{
			Logger.Debug("");
		}

		internal void Dispose()
		{
			Logger.Debug("");
			// Unregisters the event before disposing, so OnPIGVariantChanged cannot run against a
			// layout being destroyed.
			var layout = channelManagerLayout;
			if (layout != null)
			{
				UnsetCallbacks(layout);
				layout.CallDispose();
				channelManagerLayout = null;
			}
		}

		/**
		 * Sets main (landscape/portrait) layout
		 * @param orientation window orientation to switch to
		 * @return true if layout is changed
		 */
		public bool SetMainLayout(Window.WindowOrientation orientation)
		{
			Logger.Debug($"orientation={orientation}");
			if (orientation == CurrentWindowOrientation)
			{
				Logger.Debug($"Orientation is {orientation} already");
				return false;
			}

			if (channelManagerLayout != null)
			{
				Logger.Debug($"Delete CurrentWindowOrientation={CurrentWindowOrientation}");
				// Teardown runs while channelManagerLayout is still set, because the PIGInfoLayout
				// read below calls getPIGInfoLayout, which depends on it.
				UnsetCallbacks(channelManagerLayout);

				channelManagerLayout.SetVisibility(false);
				PIGInfoLayout?.DisconnectMediaComponent();

				channelManagerLayout = null;
			}

			// Any orientation that Config.IsPortrait rejects gets the landscape layout.
			if (!Config.IsPortrait(orientation))
			{
				Logger.Debug("add landscape");
				Logger.Performance("[BEGIN] new MainChannelManagerLayout");
				Logger.Performance("[BEGIN] MainCHManager");
				channelManagerLayout = new MainChannelManagerLayout(Window.Instance.GetDefaultLayer());
				Logger.Performance("[END] new MainChannelManagerLayout");

				SetupLandscapeLayout();
			}
			else
			{
				Logger.Debug("add portrait");
				Logger.Performance("[BEGIN] new PortraitChannelManagerLayout");
				Logger.Performance("[BEGIN] MainPortraitCHManager");
				channelManagerLayout = new PortraitChannelManagerLayout(Window.Instance.GetDefaultLayer());
				Logger.Performance("[END] new PortraitChannelManagerLayout");

				SetupPortraitLayout();
			}

			// Set after construction. The MainLayout reads that follow then find a non-null layout
			// and do not re-enter SetMainLayout.
			CurrentWindowOrientation = orientation;

			Logger.Debug($"new currentChannelManagerLayout={CurrentWindowOrientation}");

			MainLayout.selectAllCheckBox.MainTextWeight = 5;

			MainLayout.CategoryHeader.Text = ChannelManagerTextResources.TextResources.Resources.TV_SID_CH_CHANNELS;
			MainLayout.FavoriteHeader.Text = ChannelManagerTextResources.TextResources.Resources.COM_TV_SID_FAVORITES;
			MainLayout.MainHeader.Text = ChannelManagerTextResources.TextResources.Resources.TV_SID_EDIT_CHANNELS;
			MainLayout.selectAllCheckBox.MainText = ChannelManagerTextResources.TextResources.Resources.SID_SELECT_ALL;

			// A fresh layout shows the channel list, so the cached empty-state flag is reset for
			// NoChannelsVisibility to match.
			IsNoChannelLayout = false;
			SetCallbacks(channelManagerLayout);
			return true;
		}

		private void SetCallbacks(IChannelManagerLayout layout)
		{
			EventManager.Instance.RegisterEvent(Event.PIGInfoVariantChanged, OnPIGVariantChanged);
		}

		/// <summary>
		/// Does nothing for a null layout, so the event stays registered in that case.
		/// </summary>
		private void UnsetCallbacks(IChannelManagerLayout layout)
		{
			Logger.Debug($"layout={layout}");
			if (layout == null)
				return;
			EventManager.Instance.UnregisterEvent(Event.PIGInfoVariantChanged, OnPIGVariantChanged);
		}

		/// <summary>
		/// Clears the old PIG overlays and binds a new ProgramInfoHLayout to the main layout. A
		/// failed SetLayout is only logged, and the object is still kept in programInfoLayout.
		/// </summary>
		private void SetupLandscapeLayout()
		{
			Logger.Performance("[BEGIN] SetupLandscapeLayout");
			global::System.Diagnostics.Debug.Assert(channelManagerLayout is MainChannelManagerLayout, "channelManagerLayout is not MainChannelManagerLayout");
			Logger.Debug("");

			ResetPIGInfoLayouts();

			Logger.Performance("[BEGIN] ProgramInfo create");
			programInfoLayout = new ProgramInfoHLayout();
			Logger.Performance("[END] ProgramInfo create");
			Logger.Performance("[BEGIN] ProgramInfo SetLayout");
			bool rc = programInfoLayout.SetLayout(channelManagerLayout);
			if (!rc)
			{
				Logger.Debug("Can't create ProgramInfoHLayout");
			}
			Logger.Performance("[END] ProgramInfo SetLayout");

			Logger.Performance("[END] SetupLandscapeLayout");
		}

		/// <summary>
		/// Portrait counterpart of SetupLandscapeLayout, using ProgramInfoPLayout with the same
		/// failure handling.
		/// </summary>
		private void SetupPortraitLayout()
		{
			Logger.Performance("[BEGIN] SetupPortraitLayout");
			Logger.Debug("");
			global::System.Diagnostics.Debug.Assert(channelManagerLayout is PortraitChannelManagerLayout, "channelManagerLayout is not PortraitChannelManagerLayout");

			ResetPIGInfoLayouts();

			Logger.Debug("");
			programInfoLayout = new ProgramInfoPLayout();
			bool rc = programInfoLayout.SetLayout(channelManagerLayout);
			if (!rc)
			{
				Logger.Debug("Can't create ProgramInfoPLayout");
			}
			Logger.Performance("[END] SetupPortraitLayout");
		}
		/// <summary>
		/// Example, Normal to Locked: the slot 0 overlay is disconnected and hidden, then slot 1 is
		/// fetched or created, connected to the PIG canvas, shown and recorded as current. If the
		/// new overlay is null, the current variant stays unchanged while the old overlay is
		/// already hidden.
		/// </summary>
		private void OnPIGVariantChanged(object eventData, object userData)
		{
			/**
			 * eventData: PIGInfoVariant
			 * userData: unused
			 */
			Logger.Debug(("PIGInfoVariant event to change: " + eventData.ToString() + " from: " + currentPIGInfoVariant.ToString()));
			// Any payload that is not a PIGInfoVariant is logged and ignored.
			if (eventData is PIGInfoVariant newPIGInfoVariant)
			{
				if (newPIGInfoVariant != currentPIGInfoVariant) // Update pig info state
				{
					IPIGInfoLayout currentPIGInfoLayout = getPIGInfoLayout(currentPIGInfoVariant);
					if (currentPIGInfoLayout != null)
					{
						currentPIGInfoLayout.DisconnectMediaComponent();
						currentPIGInfoLayout.GetLayout().Hide();
					}

					IPIGInfoLayout newPIGInfoLayout = getPIGInfoLayout(newPIGInfoVariant);
					if (newPIGInfoLayout != null)
					{
						newPIGInfoLayout.ConnectMediaComponent(this.PIG);
						newPIGInfoLayout.GetLayout().Show();
						currentPIGInfoVariant = newPIGInfoVariant;
					}
					else
					{
						Logger.Fatal("PIG variant change failed.");
					}
				}
			}
			else
			{
				Logger.Fatal("Incorrect eventData argument");
			}
		}

		/// <summary>
		/// Adds the icon variant as a second child the first time it is needed, then switches the
		/// visible child. Example: a call with true while there is one child adds a hidden child at
		/// index 1, shows it and hides index 0. The variant becomes Variant2, and
		/// UpdateProgramInfoArea receives 1.
		/// </summary>
		public void OnProgramInfoChanged(bool withChannelTypeLogo)
		{
			Logger.Debug($"withChannelTypeLogo:{withChannelTypeLogo}");

			/** Create additional program info variants if needed
			 */
			var count = MainLayout.ProgramInfoAreaLayout.ChildCount;
			if (withChannelTypeLogo && count < 2)
			{
				Logger.Debug("Creating ProgramInfo variant with icons");
				View layout = null;
				// Only Landscape takes the landscape class; every other orientation value gets the
				// portrait class.
				if (CurrentWindowOrientation == Window.WindowOrientation.Landscape)
				{
					layout = new Info_Area2_L_FlexH_61D87E63();
				}
				else
				{
					layout = new Info_Area2_P_L_FlexH_D722B7FA();
				}
				layout.Hide();
				MainLayout.ProgramInfoAreaLayout.Add(layout);
			}

			var variant = SetProgramInfoView(withChannelTypeLogo);

			if (variant != currentProgramInfoVariant)
			{
				Logger.Debug($"ProgramInfoVariantChanged {currentProgramInfoVariant} -> {variant}");

				currentProgramInfoVariant = variant;
				MainLayout.ProgramInfoAreaLayout.UpdateLayout();
				programInfoLayout.UpdateProgramInfoArea(MainLayout, (uint)variant);
			}
			Logger.Debug($"child count: {MainLayout.ProgramInfoAreaLayout.ChildCount}");
		}

		/// <summary>
		/// When visible, reuses or creates the floating box on parent and writes number, which may
		/// be null, into its first TextBox child. When not visible, removes the box and disposes
		/// it, and only logs if none exists.
		/// </summary>
		public void SetFloatingChannelNumber(Common.CLViewType cLViewType, ComponentBase parent, bool visible, string number = null)
		{
			Logger.Debug($"selected={visible} clViewType={cLViewType}");

			if (visible)
			{
				var layout = MainLayout.GetFloatingTextBox(cLViewType, parent);
				if (layout == null)
				{
					Logger.Debug("Adding");
					layout = MainLayout.CreateFloatingTextBox(cLViewType, parent);
					if (layout == null)
					{
						Logger.Fatal($"Fail to CreateCheckBox {cLViewType}");
						return;
					}
					// The new box is drawn in normal mode, added to parent, then laid out before
					// its text is set.
					layout.DrawMode = DrawModeType.Normal;
					parent.Add(layout);
					layout.UpdateLayout();
				}

				var textBox = layout.Children.FirstOrDefault(c => c is TextBox) as TextBox;
				if (textBox != null)
				{
					Logger.Debug("set number " + number);
					textBox.Text = number;
				}
			}
			else
			{
				Logger.Debug("Removing");
				var layout = MainLayout.GetFloatingTextBox(cLViewType, parent);
				if (layout != null)
				{
					parent.Remove(layout);
					layout.Dispose();
				}
				else
				{
					Logger.Debug($"Fail to get textBox for {cLViewType} for {parent}");
				}
			}
		}

		public void OnLocaleChanged()
		{
			// Dropping the layout as SetMainLayout does and resetting the orientation makes the next
			// MainLayout access rebuild the layout with fresh texts; this expects a layout to exist already.
			UnsetCallbacks(channelManagerLayout);
			channelManagerLayout.SetVisibility(false);
			PIGInfoLayout?.DisconnectMediaComponent();
			channelManagerLayout = null;
			CurrentWindowOrientation = Window.WindowOrientation.NoOrientationPreference;
		}

		/// <summary>
		/// Turning on shows an existing check box found by class name; otherwise it creates one and
		/// adds it. Turning off removes and disposes the match. With no class name, the off path
		/// does nothing, while the on path still creates a check box.
		/// </summary>
		public void SetSelectedIconOnOff(Common.CLViewType cLViewType, ComponentBase parent, bool selected)
		{
			Logger.Debug($"selected={selected} clViewType={cLViewType}");

			//for debug
			var textTileSingleLine = parent as TextTileSingleLine;
			if (textTileSingleLine != null)
			{
				Logger.Debug("for parent="+parent.Name+ " MainText1="+ textTileSingleLine.MainText);
			}

			if (selected)
			{
				Logger.Debug("Adding");

				var className = MainLayout.GetFloatingCheckBoxClassName(cLViewType);
				if (className != null)
				{
					var checkL = parent.FindChildByName(className);
					if (checkL != null)
					{
						Logger.Debug("Already have check");
						checkL.Show();
						return; 
					}
				}

				// Reached when there is no class name or no existing child, so a fresh check box
				// is created and added.
				Layout checkLayout = MainLayout.CreateFloatingCheckBox(cLViewType);
				if (checkLayout != null)
				{
					checkLayout.DrawMode = DrawModeType.Normal;
					parent.Add(checkLayout);
					checkLayout.UpdateLayout();
				}
				else
				{
					Logger.Fatal($"Fail to CreateCheckBox {cLViewType}");
				}
			}
			else
			{
				Logger.Debug("Removing.....");
				var className = MainLayout.GetFloatingCheckBoxClassName(cLViewType);
				if (className != null)
				{
					var checkLayout = parent.FindChildByName(className);
					if (checkLayout == null)
					{
						Logger.Error("checkLayout is null");
						return;
					}

					parent.Remove(checkLayout);
					checkLayout.Dispose();
				}
			}
		}

		/// <summary>
		/// The variant's numeric value is used as the child index. Example: Variant2 (1) with one
		/// child gives 1 &lt; 2, so the result is null.
		/// </summary>
		private View getProgramInfoAreaLayoutForVariant(ProgramInfoVariant progInfovariant)
		{
			var variant = (uint)progInfovariant;
			Logger.Debug($"variant: {variant}");
			var children = MainLayout.ProgramInfoAreaLayout.ChildCount;
			if (children < variant+ 1)
			{
				Logger.Debug($"no instance created for Variant:{variant}, returning null");
				return null;
			}
			return MainLayout.ProgramInfoAreaLayout.GetChildAt(variant);
		}

		/// <summary>
		/// Hides the other variant's child and shows the requested one, skipping any child that
		/// does not exist. It returns the requested variant even when that child is absent.
		/// </summary>
		private ProgramInfoVariant SetProgramInfoView(bool withChannelTypeLogo)
		{
			View oldprogramInfoAreaLayout = null;
			View newprogramInfoAreaLayout = null;
			ProgramInfoVariant ret;

			if (withChannelTypeLogo)
			{
				Logger.Debug("ProgramInfoVariant.Variant2");
				oldprogramInfoAreaLayout = getProgramInfoAreaLayoutForVariant(ProgramInfoVariant.Variant1);
				newprogramInfoAreaLayout = getProgramInfoAreaLayoutForVariant(ProgramInfoVariant.Variant2);
				ret = ProgramInfoVariant.Variant2;
			}
			else
			{
				Logger.Debug("ProgramInfoVariant.Variant1");
				oldprogramInfoAreaLayout = getProgramInfoAreaLayoutForVariant(ProgramInfoVariant.Variant2);
				newprogramInfoAreaLayout = getProgramInfoAreaLayoutForVariant(ProgramInfoVariant.Variant1);
				ret = ProgramInfoVariant.Variant1;
			}

			oldprogramInfoAreaLayout?.Hide();
			newprogramInfoAreaLayout?.Show();

			return ret;
		}

		/// <summary>
		/// Whether the empty-state view replaces the channel list; it lets repeated calls with the
		/// same value return early.
		/// </summary>
		private bool IsNoChannelLayout = false;

		internal void NoChannelsVisibility(bool visibility)
		{
			Logger.Debug($"visibility={visibility}");
			if (IsNoChannelLayout == visibility)
			{
				Logger.Debug($"Already is {visibility}");
				return;
			}
			if (visibility)
			{
				Logger.Debug("show");
				MainLayout.NoChannelLayout.Show();
				Common.Utils.printChildren(MainLayout.NoChannelLayout);
				// The message is formatted with the add-channels string, then its <BR> markers, in
				// any letter case, are turned into newlines.
				MainLayout.NoChannelTextBox.Text = string.Format(ChannelManagerTextResources.TextResources.Resources.TV_SID_CH_MIX_NO_FAVORITE_CHANNEL_MSG, ChannelManagerTextResources.TextResources.Resources.TV_SID_CH_ADD_CHANNELS)
					.Replace("<BR>", "\n", StringComparison.OrdinalIgnoreCase);
				MainLayout.ChannelList.Hide();
			}
			else
			{
				Logger.Debug("hide");
				MainLayout.NoChannelLayout.Hide();
				MainLayout.ChannelList.Show();
			}
			IsNoChannelLayout = visibility;
		}

		/// <summary>
		/// When visible, adds a shadow unless one with the same class name is already present. The
		/// shadow is then lowered below any existing check box, so the check stays drawn on top.
		/// When not visible, removes and disposes the shadow.
		/// </summary>
		public void SetMainIconShadow(Common.CLViewType cLViewType, ComponentBase parent, bool circle, bool visible)
		{
			Logger.Debug($"circle={circle} visible={visible} clViewType={cLViewType}");

			if (visible)
			{
				Logger.Debug("Adding");
				var className = MainLayout.GetFloatingShadowClassName(cLViewType, circle);
				if (className != null)
				{
					if (parent.FindChildByName(className) != null)
					{
						Logger.Debug("Already have check");
						return;
					}
				}

				var floatingLayout = MainLayout.CreateFloatingShadow(cLViewType, circle);
				if (floatingLayout != null)
				{
					floatingLayout.DrawMode = DrawModeType.Normal;
					parent.Add(floatingLayout);
					floatingLayout.UpdateLayout();

					Logger.Debug("Need to check for check");
					var checkBoxClassName = MainLayout.GetFloatingCheckBoxClassName(cLViewType);
					if (checkBoxClassName != null)
					{
						var checkBox = parent.FindChildByName(checkBoxClassName);
						if (checkBox != null)
						{
							Logger.Debug("LowerBelow");
							// Keeps the check box above the shadow, which is added to parent after
							// it.
							floatingLayout.LowerBelow(checkBox);
						}
						else
						{
							Logger.Error("checkBox == null");
						}
					}
					else
					{
						Logger.Debug("No chceckBoxClassName");
					}

				}
				else
				{
					Logger.Fatal($"Fail to CreateFloatingShadow {cLViewType}, {circle}");
				}
			}
			else
			{
				Logger.Debug("Removing");
				var className = MainLayout.GetFloatingShadowClassName(cLViewType, circle);
				if (className != null)
				{
					var checkLayout = parent.FindChildByName(className);
					if (checkLayout == null)
					{
						Logger.Error("checkLayout is null");
						return;
					}

					parent.Remove(checkLayout);
					checkLayout.Dispose();
				}
			}
		}

		/// <summary>
		/// For every CLViewType, finds the check box that FindChildByName returns under the root
		/// layout and removes it. It then creates it again through SetSelectedIconOnOff, so
		/// CreateFloatingCheckBox builds it anew after the contrast change.
		/// </summary>
		internal void HighContrastChanged(bool highContrast)
		{
			Logger.Debug($"highContrast = {highContrast}");
			foreach(Common.CLViewType viewType in Enum.GetValues(typeof(Common.CLViewType)))
			{
				Logger.Debug($"viewType={viewType}");
				var className = MainLayout.GetFloatingCheckBoxClassName(viewType);
				if (className != null)
				{
					var checkLayout = MainLayout.RootLayout.FindChildByName(className);
					if (checkLayout == null)
					{
						Logger.Error("checkLayout is null");
						continue;
					}
					// SetSelectedIconOnOff needs a ComponentBase parent, so a check box under any
					// other parent is left as it is.
					var parent = checkLayout.GetParent() as ComponentBase;
					if (parent != null)
					{
						Logger.Debug("hide checkLayout = " + checkLayout.Name);
						SetSelectedIconOnOff(viewType, parent, false);

						Logger.Debug("show checkLayout = " + checkLayout.Name);
						SetSelectedIconOnOff(viewType, parent, true);
					}
				}
				else
				{
					Logger.Error($"no className for {viewType}");
				}
			}
		}
	}
}
