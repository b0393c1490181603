using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
	/// <summary>
	/// ImageTileOverlay class. <br/>
	/// It consists of a background image of builtserver, a sub image, a main text, and a sub text.<br/>
	/// Excluding buildUI or destroying purpose, please use only the public method.<br/>
	/// Contact to back-end programmer, if you feel like not suit the purpose.
	/// </summary>
	/// <example>
	/// ImageTileOverlay tile = new ImageTileOverlay();<br/>
	/// tile.MainText = @"FLUX";<br/>
	/// tile.SubText1 = @"TV";<br/>
	/// view.Add(tile);
	/// <br/>
	/// <br/>
	/// ImageTileOverlay tile = new ImageTileOverlay();<br/>
	/// tile.MainText = @"FLUX";<br/>
	/// tile.SubText1 = @"TV";<br/>
	/// tile.SubImageResourceURL = @"SubImageResourceURL";<br/>
	/// view.Add(tile);
	/// </example>
	public class ImageTileOverlay : ImageTileBase
	{
		/// <summary>
		/// MainText BindableProperty in ImageTileOverlay
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly BindableProperty MainTextProperty =
			BindableProperty.Create(nameof(MainText), typeof(string), typeof(ImageTileOverlay), default(string), propertyChanged: (bindable, oldValue, newValue) =>
			{
				// The property store keeps no value of its own here: the text lives in MainInfo,
				// so setting before MainInfo exists is dropped and reads return null.
				var self = (ImageTileOverlay)bindable;
				self.privateMainText = (string)newValue;
			}, defaultValueCreator: (bindable) =>
			{
				// Reading through GetValue comes back here, so the value always reflects what
				// MainInfo currently holds rather than the last value set.
				var self = (ImageTileOverlay)bindable;
				return self.privateMainText;
			});

		/// <summary>
		/// SubText1 BindableProperty in ImageTileOverlay
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly BindableProperty SubText1Property =
			BindableProperty.Create(nameof(SubText1), typeof(string), typeof(ImageTileOverlay), default(string), propertyChanged: (bindable, oldValue, newValue) =>
			{
				var self = (ImageTileOverlay)bindable;
				// Only single-line and double-line text tiles carry SubText1; for any other
				// MainInfo type the value is silently ignored.
				self.privateSubText1 = (string)newValue;
			}, defaultValueCreator: (bindable) =>
			{
				var self = (ImageTileOverlay)bindable;
				return self.privateSubText1;
			});

		/// <summary>
		/// SubImageResourceURL BindableProperty in ImageTileOverlay
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly BindableProperty SubImageResourceURLProperty =
			BindableProperty.Create(nameof(SubImageResourceURL), typeof(string), typeof(ImageTileOverlay), default(string), propertyChanged: (bindable, oldValue, newValue) =>
			{
				var self = (ImageTileOverlay)bindable;
				// The sub image is stored as MainInfo's main image, not as an image of this tile.
				self.privateSubImageResourceURL = (string)newValue;
			}, defaultValueCreator: (bindable) =>
			{
				var self = (ImageTileOverlay)bindable;
				return self.privateSubImageResourceURL;
			});

		/// <summary>
		/// Constructor of ImageTileOverlay
		/// </summary>
		/// <param name="preset">Preset Name (depend on ImageTile preset)</param>
		/// <since_tizen> 7 </since_tizen>
		public ImageTileOverlay(string preset = "C_ImageTileOverlay_01") : base(preset)
		{
			// MainInfo may be absent in some presets, so every use of it in this class is guarded
			// against null.
			if (imageTilePreset.MainInfo != null)
			{
				imageTilePreset.MainInfo.VisibilityChanged += OnMainInfoVisibilityChanged;
			}
		}

		/// <summary>
		/// Update to apply the property values. <br/>
		/// Do not execute if there is no property change to apply from before.
		/// </summary>
		/// <since_tizen> 7 </since_tizen>
		public override void UpdateLayout()
		{
			/* Ignore it before setting size */
			if (currentDirection == UIDirection && (SizeWidth <= 0 || SizeHeight <= 0))
			{
				// Skip layout until a real size is known, unless the UI direction changed, which
				// always forces a relayout.
				return;
			}

			/* Do not reusable */
			if (currentDirection == UIDirection && SizeWidth == preWidth && SizeHeight == preHeight)
			{
				// Nothing changed since the last layout, so redoing it would only repeat the same
				// work.
				return;
			}

			// MainInfo must get the tile width before the base layout runs, so the base sees the
			// text area at its final width.
			UpdateTextTileWidth();

			base.UpdateLayout();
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
				if (imageTilePreset.MainInfo != null)
				{
					// Unsubscribe so MainInfo no longer holds a reference back to this disposed
					// tile.
					imageTilePreset.MainInfo.VisibilityChanged -= OnMainInfoVisibilityChanged;
				}
			}

			base.Dispose(type);
		}

		/// <summary>
		/// MainText Property in ImageTileOverlay
		/// </summary>
		/// <since_tizen> 7 </since_tizen>
		public string MainText
		{
			get => (string)GetValue(MainTextProperty);
			set => SetValue(MainTextProperty, value);
		}

		/// <summary>
		/// SubText1 Property in ImageTileOverlay
		/// </summary>
		/// <since_tizen> 7 </since_tizen>
		public string SubText1
		{
			get => (string)GetValue(SubText1Property);
			set => SetValue(SubText1Property, value);
		}

		/// <summary>
		/// SubImageResourceURL Property in ImageTileOverlay
		/// </summary>
		/// <since_tizen> 7 </since_tizen>
		public string SubImageResourceURL
		{
			get => (string)GetValue(SubImageResourceURLProperty);
			set => SetValue(SubImageResourceURLProperty, value);
		}

		/// <summary>
		/// MainText Property in TextTileBase
		/// </summary>
		private string privateMainText
		{
			get => imageTilePreset.MainInfo?.MainTextBase;
			set
			{
				if (imageTilePreset.MainInfo != null)
				{
					imageTilePreset.MainInfo.MainTextBase = value;
				}
			}
		}

		/// <summary>
		/// SubText1 Property in TextTileBase
		/// </summary>
		private string privateSubText1
		{
			// A MainInfo that is neither single-line nor double-line yields null.
			get => (imageTilePreset.MainInfo as TextTileSingleLine)?.SubText1 ?? (imageTilePreset.MainInfo as TextTileDoubleLine)?.SubText1;
			set
			{
				if (imageTilePreset.MainInfo is TextTileSingleLine infoSingle)
				{
					infoSingle.SubText1 = value;
				}
				else if (imageTilePreset.MainInfo is TextTileDoubleLine infoDouble)
				{
					infoDouble.SubText1 = value;
				}
			}
		}

		/// <summary>
		/// SubImageResourceURL Property in TextTileBase
		/// </summary>
		private string privateSubImageResourceURL
		{
			get => imageTilePreset.MainInfo?.MainImageResourceURL;
			set
			{
				if (imageTilePreset.MainInfo != null)
				{
					imageTilePreset.MainInfo.MainImageResourceURL = value;
				}
			}
		}

		/// <summary>
		/// UpdateTextTileWidth
		/// </summary>
		private void UpdateTextTileWidth()
		{
			if (imageTilePreset.MainInfo != null)
			{
				imageTilePreset.MainInfo.SizeWidth = SizeWidth;
			}
		}

		/// <summary>
		/// VisibilityChanged event of mainInfo
		/// </summary>
		private void OnMainInfoVisibilityChanged(object sender, View.VisibilityChangedEventArgs e)
		{
			if (e.Visibility)
			{
				// Only when the text becomes visible and there is an additional area does its
				// width need recomputing; hiding leaves the layout alone.
				if (imageTilePreset.AdditionalArea != null)
				{
					UpdateTextTileWidth();
					/* Resize AdditionalAreaWidth depending on the text length */
					imageTilePreset.AdditionalArea.UpdateLayout();
				}
			}
		}
	}
}
