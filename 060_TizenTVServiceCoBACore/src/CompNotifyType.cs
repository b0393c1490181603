namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>
	/// @brief	Enumeration for component event
	/// @since_tizen 3.0
	/// </summary>
	public enum CompNotifyType
	{
		/// <summary>
		/// To Run component
		/// </summary>
		/// <since_tizen> 3 </since_tizen>
		Run = 11, // Run component
		/// <summary>
		/// To Exit component
		/// </summary>
		/// <since_tizen> 3 </since_tizen>
		Exit,
		/// <summary>
		/// To SetExtraMenu component
		/// </summary>
		/// <since_tizen> 3 </since_tizen>
		MenuSelected,
		/// <summary>
		/// To Create component
		/// </summary>
		/// <since_tizen> 4 </since_tizen>
		Create,
		/// <summary>
		/// Max marks one past Create, so it equals 15 given Run = 11. End is an alias for it.
		/// </summary>
		Max,
		End = Max,
	}
}
