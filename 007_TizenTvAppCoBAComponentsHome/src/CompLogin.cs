/*
 * A login tile and its element, which renders a fixed account-message JSON from launcher
 * resources. The tile is shown only when the disclaimer is not agreed by default and B2B is not
 * supported. After Run it listens for disclaimer changes, then recomputes its visibility, copies
 * it to the parent and redraws both. Selecting it opens the disclaimer's Smart Hub setup instead
 * of launching an app.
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
	public class CompLoginElement : Element
	{
		public CompLoginElement(Entity parent, string json = null) : base(parent, json)
		{
		}

		public override void Update()
		{
			// rtl_focused_bg_icon goes in the nested extension object, while focused_bg_icon sits
			// at the top level.
			var extension = new
			{
				displayText = ResourceLauncher.Text(ResourceLauncher.TextType.AppAvailMsg),
				rtl_focused_bg_icon = ResourceLauncher.Image(ResourceLauncher.ImageType.LOGIN_RTL),
			};

			var json = new
			{
				focused_bg_icon = ResourceLauncher.Image(ResourceLauncher.ImageType.LOGIN),
				type = "AccountMessage",
				title = ResourceLauncher.Text(ResourceLauncher.TextType.LOGIN_TITLE),
				extension = extension,
			};
			
			// property
			UIJson = JsonMap.Serialize(json);
		}
	}

	public class CompLogin : Component, IDisclaimerChangedListener
	{
		public static readonly string CLASS_ID = "d/login";

		public CompLogin(Component parent, string instanceId) : base(parent, CompLogin.CLASS_ID, instanceId)
		{
			FSLogger.Debug();
			// property
			LaunchAppOnSelect = false;

			// control obj
			m_control = new ComponentControl(this);

			// element
			Elements = new Element[] {
				new CompLoginElement(this)
			};

			// current element
			CurrentElement = Elements[0];

			Visible = !Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault() && !FSSystemProperty.IsB2BSupport;
		}

		/// <summary>
		/// Registration comes after base.Run, so disclaimer changes are only handled once the
		/// component runs.
		/// </summary>
		public override void Run(int syncCount = 0)
		{
			base.Run(syncCount);

			Singleton<Disclaimer>.GetInstance().RegisterEventHandler(this);
		}

		~CompLogin()
		{
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompLogin(parent, instanceId);
		}

		public override void OnSelected(Element element)
		{
			base.OnSelected(element);
			FSLogger.ErrorC("%s1 Selected", base.ID);
			Singleton<Disclaimer>.GetInstance().Launch(Disclaimer.LaunchType.SmartHubSetup);
		}

		/// <summary>
		/// The parent is cast to Component for UpdateItem, and it is redrawn before this tile.
		/// </summary>
		public void OnDisclaimerChanged(object arg)
		{
			FSLogger.DebugC("");
			Visible = !Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault();
			Parent.Visible = Visible;
			(Parent as Component).UpdateItem();
			UpdateItem();
		}
	}

	/// @}
}
