namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>
	/// @brief	Enumeration for user event type
	/// @since_tizen 3.0
	/// </summary>
	public enum CompEventType
	{
		/// <summary>
		/// Boundary of CompEventType
		/// </summary>
		/// <since_tizen> 3 </since_tizen>
		Begin = 1,
		/// <summary>
		/// Focused shares the value 1 with Begin, so a switch on this enum cannot list both.
		/// </summary>
		Focused = 1,	/** @since 3.0.15 @brief Focused + Show */
		Unfocused,	/** @since 3.0.15 @brief Unfocused + Hide */
		Selected,	/** @since 3.0.15 @brief Select */
		Run,	/** @since 3.0.15 @brief Run */
		MenuSet,	/** @brief ExtraMenu Set */
		AddItem,	/** @since 3.0.15 @brief Add new item */
		UpdateItem,	/** @since 3.0.15 @brief Update item */
		InsertItem,	/** @since 3.0.15 @brief Insert new item */
		Show,	/** @since 3.0.15 @brief Show */
		Hide,	/** @since 3.0.15 @brief Hide */
		/// <summary>
		/// Max is the boundary after Hide and equals 11 given Begin = 1.
		/// </summary>
		Max,
	}
}
