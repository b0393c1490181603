/*
 * A one-element option component that toggles the autoplay-sound setting kept under a config key.
 * The constructor reads the stored int into the element so the first render matches it. Each
 * selection reads the key again, writes the opposite state back, passes it to the element and then
 * re-renders the element and the item.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Home
{	
	/// \ingroup TVSP-6.5-Model-COMP_HOME
	/// \addtogroup TVSP-6.5-Model-COMP_HOME
	/// @{

	public class CompAutoplaySound : Component
	{
		public static readonly string CLASS_ID = "s/option.autoplaysound";
		public static readonly string VCONF_MUTE_AUTOPLAY_SOUND = "db/home/mute_autoplay_sound";

		public CompAutoplaySound(Component parent, string instanceId) : base(parent, CompAutoplaySound.CLASS_ID, instanceId)
		{
			Elements = new Element[] {
				new AutoplaySoundElement(this)
			};
			CurrentElement = Elements[0];

			FSConfigAdapter.GetInstance().GetConfigInt( VCONF_MUTE_AUTOPLAY_SOUND, out var curValue );
			(CurrentElement as AutoplaySoundElement)?.SetCurrentState(curValue);
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompAutoplaySound(parent, instanceId);
		}

		public override void OnSelected(Element element)
		{
			base.OnSelected(element);

			// The toggle is based on the stored config value, not on the element's own state, so
			// stored On yields Off and stored Off yields On.
			FSConfigAdapter.GetInstance().GetConfigInt(VCONF_MUTE_AUTOPLAY_SOUND, out var curValue);
			// Flips the stored value. Any value other than On, unknown values
			// included, becomes On.
			int newState = ( curValue == ( int )ResourceOption.AutoplayVieoState.On ) ?
							( int )ResourceOption.AutoplayVieoState.Off : ( int )ResourceOption.AutoplayVieoState.On;

			// The order is write, update the element's state, rebuild its UIJson, then refresh the
			// item; refreshing before Update would still show the old state.
			FSConfigAdapter.GetInstance().SetConfigInt(VCONF_MUTE_AUTOPLAY_SOUND, newState);
			(CurrentElement as AutoplaySoundElement)?.SetCurrentState(newState);

			CurrentElement.Update();
			UpdateItem();
			
		}
	}

	/// @}
}
