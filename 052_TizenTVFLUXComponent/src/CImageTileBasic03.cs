namespace Tizen.TV.FLUX.Component;

/// <summary>
/// Common structure of 'image of 1:1 ratio presets'.
/// Background color can be changed independently from main image. 
/// </summary>
public class CImageTileBasic03 : CImageTileBasicBase
{
	/// <summary>
	/// Background UIPlate.
	/// </summary>
	internal UIPlate Background = null;

	/// <summary>
	/// Constructor.
	/// </summary>
	public CImageTileBasic03()
	{
		// Background colour and a separate background plate let the backdrop change independently
		// of the main image.
		FluxLogger.InfoP(" Start ");

		// Background color
		ThemeBackgroundColorPreset = "CP_Plane220";

		// Background image
		Background = CreateUIPlate("Round", false);
		Background.KeepRoundRectEffectInLite = true;

		// The plate is registered as both "UIPlate" and "Background" at "1-1".
		AddToElementTree("1-1", Background, "UIPlate");
		AddToElementTree("1-1", Background, "Background");

		// A null preset leaves the plate's colour to the theme background set above.
		Background.ThemeColor["PlaneColorInternal"].ColorPreset = null;

		// MainImage is null-checked because it comes from the base class.
		if (MainImage != null)
		{ // CImageTile03 does not use background of mainImage but uses an independent background.
			MainImage.ClearBackground();
		}

		// Remove AdditionalInfo2
		AddToElementTree("1-3-3", null, "AdditionalInfo2");

		FluxLogger.InfoP(" End ");
	}

	internal override void Destroy()
	{
		base.Destroy();

		Background = null;
	}
}
