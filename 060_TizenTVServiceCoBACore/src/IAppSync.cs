namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>
	/// @brief <CN>This class provides an interface to set up the App Sync state to 
	/// display UI<CE>
	/// </summary>
	/// <since_tizen> 9 </since_tizen>
	public interface IAppSync
	{
		/// <summary>
		///  @brief <CN>Update progress ratio and iconImage of the install app.<CE>
		/// <param name="dim">
		/// <CN>TRUE / FALSE : BACKGROUND DIM<CE>
		/// </param>
		/// <param name="percent">
		/// <CN><0 - 100> : Downlaod PERCENT<CE>
		/// </param>
		/// <param name="progress_img">
		/// <CN> path of image downloaded<CE>
		/// </param>
		/// <since_tizen> 9 </since_tizen>
		/// </summary>
		void OnProgress(bool dim, int percent, string progress_img);
		/// <summary>
		///  @brief <CN>Install completion notification.<CE>
		/// <since_tizen> 9 </since_tizen>
		/// </summary>
		void OnInstallcomplete();
	}
}
