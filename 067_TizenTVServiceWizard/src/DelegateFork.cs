// ReSharper disable once CheckNamespace
namespace Tizen.TV.Service.Wizard
{
	/// <summary>
	/// A plug-in's factory of one activity, registered under its activity id.
	/// </summary>
	public delegate WizardActivity DelegateFork();
}
