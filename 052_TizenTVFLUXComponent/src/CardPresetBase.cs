using Tizen.NUI;

namespace Tizen.TV.FLUX.Component;

/// <summary>
/// Card preset whose root is a centred Frame layout at "1", plus the shared dummy UIPlate that the
/// main card needs for a correct viewport.
/// </summary>
public class CardPresetBase : PresetBase
{
	public CardPresetBase()
	{
		Initialize();
	}

	void Initialize()
	{
		// Background color
		ThemeBackgroundColorPreset = "CP_Plane220";
		
		var rootLayout = new Layout(LayoutTypes.Frame)
		{
			LayoutParam =
			{
				Align = Aligns.Center,
				Rearrange = RearrangeRules.Off,
				HeightResizePolicy = ResizePolicyTypes.Reserved,
				WidthResizePolicy = ResizePolicyTypes.Reserved
			}
		};
		// "1" is the root path; the dummy UIPlate added next hangs under the tree built from it.
		AddToElementTree("1", rootLayout, "RootLayout");

		// If UIPlate is not added, in UBOARD02 case, the viewport of main card is incorrect. The cause is unknown.
		AddToElementTree(Card.DummyUIPlateIndex, Card.DummyUIPlate, Card.DummyUIPlateName);
	}
}
