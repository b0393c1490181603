/*
 * Keeps the autoplay-sound option's state as an int and renders it to UI JSON on Update, so the
 * owner must set the state before calling Update.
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

	public class AutoplaySoundElement : Element 
	{
		/// <summary>
		/// Default used until the owning component loads the stored setting.
		/// </summary>
		private int curState = ( int )ResourceOption.AutoplayVieoState.On;
		public AutoplaySoundElement(Entity parent, string json = null) : base(parent, json)
		{
		}

		public void SetCurrentState(int state)
		{
			FSLogger.InfoC("%d1 -> %d2", curState, state);
			curState = state;
		}

		public override void Update()
		{
			UIJson = ResourceOption.AutoPlaySoundUIJson(( ResourceOption.AutoplayVieoState )curState);
		}
	}

	/// @}
}
