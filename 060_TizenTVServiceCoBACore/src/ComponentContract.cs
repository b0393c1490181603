namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>How a registered component runs; a plug-in's factory gives it as the agent's version.</summary>
	public enum ComponentContract
	{
		FOREGROUND,
		BACKGROUND,
		HEADLESS,
		SERVICE,
	}
}
