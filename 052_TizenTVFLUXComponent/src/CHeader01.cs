/*
 * Header preset that keeps only the inherited main header, sized 16 units high.
 */
namespace Tizen.TV.FLUX.Component;

public class CHeader01 : HeaderPreset
{
	public CHeader01()
	{
		UnitSize = new UnitSize(0, 16);
	}
}
