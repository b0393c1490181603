/*
 * Defines the base class for a wizard activity, identified by an id and holding two string-keyed
 * dictionaries of product and mobile pages. Its lifecycle hooks are empty virtual methods for
 * subclasses to fill in, while both destroy hooks empty the two dictionaries.
 */
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.NUI;

// ReSharper disable once CheckNamespace
namespace Tizen.TV.Service.Wizard
{
	public abstract class WizardActivity
	{
		public string ActivityId { get; private set; }

		public Dictionary<string, IWizardProdPage> ProdPageList { get; protected set; } =
			new Dictionary<string, IWizardProdPage>();

		public Dictionary<string, IWizardMobilePage> MobilePageList { get; protected set; } =
			new Dictionary<string, IWizardMobilePage>();

		protected WizardActivity(string activityId)
		{
			ActivityId = activityId;
		}

		public virtual void OnCreate(Layer contentlayer)
		{

		}

		public virtual void OnDestory()
		{
			ProdPageList.Clear();
			MobilePageList.Clear();
		}

		public virtual void OnDestroy()
		{
			ProdPageList.Clear();
			MobilePageList.Clear();
		}

		public virtual void OnAppControlReceived(AppControlReceivedEventArgs e)
		{

		}

		public virtual void OnPause()
		{

		}

		public virtual void OnResume()
		{

		}

		/// <summary>
		/// By default the message counts as handled, and reply stays as the caller passed it.
		/// </summary>
		public virtual bool OnMessageReceived(string from, string message, ref string reply)
		{
			return true;
		}
	}
}
