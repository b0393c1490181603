using System;
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
	/// <summary>
	/// InfoTray class. <br/>
	/// InfoTray object thatplaces images horizontally. <br/>
	/// Excluding buildUI or destroying purpose, please use only the public method
	/// and refer to the Component const value.<br/>
	/// Contact to back-end programmer, if you feel like not suit the purpose.
	/// </summary>
	/// <example>
	/// InfoTray infoTray = new InfoTray();<br/>
	/// List<string> list = new List<string>()<br/>
	///	{<br/>
	///		@"image1",<br/>
	///		@"image2",
	///	};
	/// infoTray.ResourceUrlList = list;
	/// view.Add(infoTray);
	/// </example>
	public class InfoTray : Component
	{
		/// <summary>
		/// Upper bound on images; entries of ResourceUrlList beyond the fourth are never shown.
		/// </summary>
		private const int maxImageNum = 4;

		/// <summary>
		/// ResourceUrlList BindableProperty in InfoTray
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly BindableProperty ResourceUrlListProperty =
			BindableProperty.Create(nameof(ResourceUrlList), typeof(List<string>), typeof(InfoTray), default(List<string>), propertyChanged: (bindable, oldValue, newValue) =>
			{
				var self = (InfoTray)bindable;
				self.privateResourceUrlList = (List<string>)newValue;
			}, defaultValueCreator: (bindable) =>
			{
				var self = (InfoTray)bindable;
				return self.privateResourceUrlList;
			});

		/// <summary>
		/// ImagePropertyMaps BindableProperty in InfoTray
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly BindableProperty ImagePropertyMapsProperty =
			BindableProperty.Create(nameof(ImagePropertyMaps), typeof(List<KeyValueOfProperty>), typeof(InfoTray), default(List<KeyValueOfProperty>), propertyChanged: (bindable, oldValue, newValue) =>
			{
				var self = (InfoTray)bindable;
				// No defaultValueCreator here and no getter on the public property: the maps are
				// applied once and not read back.
				self.privateImagePropertyMaps = (List<KeyValueOfProperty>)newValue;
			});

		private List<string> imageResourceUrlList = new List<string>();

		private List<int> itemWidths = new List<int>();

		private InfoTrayPreset infoTrayPreset = null;

		/// <summary>
		/// Constructor of InfoTray. <br/>
		/// There are four ImageBoxes being created.
		/// </summary>
		/// <param name="preset">Preset Name (depend on InfoTray preset)</param>
		/// <since_tizen> 7 </since_tizen>
		public InfoTray(string preset = "C_InfoTray_01") : base(preset)
		{
			Initialize(maxImageNum);
		}

		/// <summary>
		/// Constructor of InfoTray.<br/>
		/// There are the 'maxImageNum' ImageBoxes being created.
		/// </summary>
		/// <param name="itemHeight">The height of one InfoTray</param>
		/// <param name="preset">Preset Name (depend on InfoTray preset)</param>
		/// <since_tizen> 7 </since_tizen>
		public InfoTray(int itemHeight, string preset = "C_InfoTray_01") : base(preset)
		{
			// This overload passes itemHeight through Initialize; the other passes maxImageNum as
			// the height.
			Initialize(itemHeight);
		}

		/// <summary>
		/// Dispose the internal resource. It will be called when resource dispose
		/// </summary>
		/// <since_tizen> 7 </since_tizen>
		protected override void Dispose(DisposeTypes type)
		{
			if (disposed)
			{
				return;
			}

			if (type == DisposeTypes.Explicit)
			{
				//Called by User
				//Release your own managed resources here.
				//You should release all of your own disposable objects here.
				imageResourceUrlList?.Clear();
				imageResourceUrlList = null;

				itemWidths?.Clear();
				itemWidths = null;
			}

			base.Dispose(type);
			// Cleared after base disposal so the base can still reach the preset while it tears
			// down.
			infoTrayPreset = null;
		}

		/// <summary>
		/// ResourceUrlList Property in Infotray. <br/>
		/// Lengths from 1 to maxImageNum.
		/// </summary>
		/// <since_tizen> 7 </since_tizen>
		public List<string> ResourceUrlList
		{
			get => (List<string>)GetValue(ResourceUrlListProperty);
			set => SetValue(ResourceUrlListProperty, value);
		}

		/// <summary>
		/// ImagePropertyMaps Property in InfoTray. <br/>
		/// A List<KeyValueOfProperty> class that is delivered in the form of a key (index), a value (PropertyMap) pair that is updated to that index.<br/><br/>
		/// 
		/// eg {<br/>
		///				new KeyValueOfProperty { Index = 0, PropertyMap = new PropertyMap() { { "width", "100" } } },<br/>
		///				new KeyValueOfProperty { Index = 3, PropertyMap = new PropertyMap() { { "width", "200" } } }<br/>
		///			}
		/// </summary>
		/// <since_tizen> 7 </since_tizen>
		public List<KeyValueOfProperty> ImagePropertyMaps
		{
			set => SetValue(ImagePropertyMapsProperty, value);
		}


		/// <summary>
		/// ResourceUrlList Property in Infotray
		/// </summary>
		private List<string> privateResourceUrlList
		{
			get => imageResourceUrlList;
			set
			{
				imageResourceUrlList = value;
				// Replacing the list, including with null, immediately rebuilds, shows or hides
				// the image boxes.
				UpdateImageList();
			}
		}

		/// <summary>
		/// ImagePropertyMaps Property in InfoTray
		/// </summary>
		private List<KeyValueOfProperty> privateImagePropertyMaps
		{
			set
			{
				if (value == null)
				{
					return;
				}

				foreach (var item in value)
				{
					var index = item.Index;
					// One bad index stops processing of the whole list, so entries after it are
					// not applied either.
					if (index < 0 || index >= infoTrayPreset.ImageBoxList.Count)
					{
						FluxLogger.ErrorP("Out of index :%d1", index);
						return;
					}

					foreach (var property in item.PropertyMap)
					{
						if (!infoTrayPreset.ImageBoxList[index].CanBeChanged(property.Key))
						{
							// Keys an image box does not allow to change are dropped, which also
							// alters the caller's map.
							item.PropertyMap.Remove(property.Key);
						}
					}

					infoTrayPreset.ImageBoxList[index].SetProperty(item.PropertyMap);
				}
			}
		}

		internal override void PreUpdateLayout()
		{
			// With no images, the root layout is not updated and the previous unit size is kept.
			if (imageResourceUrlList != null && imageResourceUrlList.Count > 0 && infoTrayPreset.RootLayout != null)
			{
				infoTrayPreset.RootLayout.UpdateLayout();
				UnitSizeWidth = infoTrayPreset.RootLayout.UnitSizeWidth;
				UnitSizeHeight = infoTrayPreset.RootLayout.UnitSizeHeight;
			}
		}

		internal override void InitializeComponent(PresetBase preset)
		{
			base.InitializeComponent(preset);
			infoTrayPreset = preset as InfoTrayPreset;
			if (infoTrayPreset == null)
			{
				throw new ArgumentNullException($"preset was wrong : {preset}");
			}
		}

		internal override void ApplyStateProperty(string changeState, FluxAnimationPlayer animator = null)
		{
			if (State == null)
			{
				FluxLogger.FatalP("State is null");
				return;
			}

			// With the pressed-to-normal animation enabled, the base handles state styling and the
			// split below is skipped.
			if (EnablePressedToNormalAnimation == true)
			{
				base.ApplyStateProperty(changeState, animator);
				return;
			}

			var property = State.GetCurrentStateProperty();
			if (property == null)
			{
				FluxLogger.FatalP("Property of state :%s1 is null", changeState);
				return;
			}

			// Animatable and unanimatable properties are applied by different paths; empty groups
			// are skipped.
			if (property.animatable.Count != 0)
			{
				SetPropertyBoost(property.animatable);
			}

			if (property.unanimatable.Count != 0)
			{
				SetProperty(property.unanimatable);
			}

			FluxLogger.DebugP("ApplyStateProperty done animtable [%d1] unanimatable [%d2] ", property.animatable.Count, property.unanimatable.Count);
		}

		/// <summary>
		/// Initialize of Infotray
		/// </summary>
		private void Initialize(int itemHeight = maxImageNum)
		{
			Focusable = false;
			infoTrayPreset.ItemHeight = itemHeight;
		}

		/// <summary>
		/// When the resource url list has been updated, update the number of ImageBox, update the attribute values
		/// </summary>
		private void UpdateImageList()
		{
			int resourceUrlCount = imageResourceUrlList == null ? 0 : imageResourceUrlList.Count;

			for (int index = 0; index < maxImageNum; index++)
			{
				/* Create and show */
				if (index < resourceUrlCount)
				{
					// Boxes are created lazily, one at a time in index order, so the list count
					// equals the next index to create; the preset numbers them from 1.
					if (infoTrayPreset.ImageBoxList.Count == index)
					{
						infoTrayPreset.CreateImageBox(index + 1);
					}

					infoTrayPreset.ImageBoxList[index].ResourceUrl = imageResourceUrlList[index];
					infoTrayPreset.ImageBoxList[index].Show();
				}
				/* Hide unnecessary Imagebox */
				else if (index < infoTrayPreset.ImageBoxList.Count)
				{
					// Surplus boxes are hidden, not removed, so a later longer list reuses them.
					infoTrayPreset.ImageBoxList[index]?.Hide();
				}
			}

			// Layout is refreshed after every change to the box count or visibility.
			UpdateLayout();
		}

		/// <summary>
		/// UpdateItemWidths
		/// </summary>
		private void UpdateItemWidths()
		{
			/// Do not execute in UpdateImageList() because the widths of ImageBoxes do not match the default value.
			if (infoTrayPreset.ImageBoxList == null || infoTrayPreset.ImageBoxList.Count <= 0)
			{
				return;
			}

			int widthCount = (itemWidths == null ? 0 : itemWidths.Count);
			int itemCount = infoTrayPreset.ImageBoxList.Count;
			int visibleItemCount = GetVisibleItemCount(itemCount);
			// Widths are applied only when exactly one width exists per visible box; otherwise the
			// preset widths stay.
			if (widthCount == 0 || widthCount != visibleItemCount)
			{
				return;
			}

			for (int index = 0; index < itemCount; index++)
			{
				ImageBox imageBox = infoTrayPreset.ImageBoxList[index];
				if (imageBox != null && imageBox.Visibility)
				{
					// Widths are indexed by box position, so this assumes the visible boxes are
					// the leading ones, as UpdateImageList keeps them.
					imageBox.UnitSizeWidth = itemWidths[index];
				}
			}
		}

		/// <summary>
		/// GetVisibleItemCount
		/// </summary>
		private int GetVisibleItemCount(int itemCount)
		{
			int count = 0;
			for (int index = 0; index < itemCount; index++)
			{
				ImageBox imageBox = infoTrayPreset.ImageBoxList[index];
				if (imageBox != null && imageBox.Visibility)
				{
					count++;
				}
			}

			return count;
		}
	}
}
