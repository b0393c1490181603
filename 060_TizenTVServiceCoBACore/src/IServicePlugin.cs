namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>
	/// @brief	class for plugin loading and inferfaces for Initialize plugin.
	/// @details  Interfaces for Launcher plugins
	///			1) If you want to load Launcher plugins, you should first set GetComponent API of the ComponentFactory.
	/// @since 4.0.41
	/// </summary>
	internal interface IServicePlugin
	{
		/// <summary>
		/// @brief	Abstract APIs to load plugins
		/// @since 4.0.41
		/// </summary>
		void Load();
	}

}
