namespace Tizen.TV.Multiview.MultiviewAPIEnum
{
    /// <summary>
    /// Enumeration for result value.
    /// </summary>
    public enum ReturnValue
    {
        /// <summary>
        /// returned by platform api
        /// </summary>
        RETURN_OK = 0,
        /// <summary>
        /// Any non-zero value counts as failure in MultiviewAPI, including codes that are not
        /// listed in this enum.
        /// </summary>
        RETURN_ERROR = -1,
        RETURN_INVALID_PARAMETER = -2,
        RETURN_VALUE_IS_EMPTY = -3,
    }

    /// <summary>
    /// Enumeration for the multiview layout change status.
    /// </summary>
    public enum MultiviewLayoutChangeStatus
    {
        /// <summary>
        /// Status Init
        /// </summary>
        MVStatusInit = 0,
        /// <summary>
        /// Values arrive from native code as plain ints, so they must match the native numbering
        /// exactly.
        /// </summary>
        MVStatusPreCondition = 1,
        MVStatusReady = 2,
        MVStatusDone = 3,
        MVStatusPostCondition = 4,
    }

    /// <summary>
    /// Enumeration for the mode status of multiview application.
    /// </summary>
    public enum MultiviewMode
    {
        /// <summary>
        /// Multiview mode ON
        /// </summary>
        MVModeOn = 0,

        /// <summary>
        /// Multiview mode OFF
        /// </summary>
        MVModeOff = 1,
    }
}
