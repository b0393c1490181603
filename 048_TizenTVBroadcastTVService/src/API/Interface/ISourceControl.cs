/*
 * Declares the calls that switch the main and preview input, lay out picture-by-picture and
 * multi-screen views, and read each setting back. Getters hand data out through ref parameters
 * while the int carries only the status.
 */
using System;
using System.Collections.Generic;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
    /// <summary>
    /// Provides functions to switch and read the TV's input source. Each returns <c>1</c> on success, <c>-1</c> on failure.
    /// </summary>
    public interface ISourceControl : IDisposable
    {
        /// <summary>
        /// The "NoAppId" default is compiled into each caller, so changing it here reaches a caller
        /// only when that caller is rebuilt.
        /// </summary>
        int SetSource(Types.Source sourcetype, String appID = "NoAppId");

        int SetSource(Types.Source sourcetype, UInt64 serviceid, String appID = "NoAppId");

        int GetCurrentSourceInfo(ref Types.Source source);

        int GetSourceState(ref Types.SourceState sourceState);

        int IsActive(ref bool result);

        /// <summary>
        /// A SortedDictionary keyed by Source orders entries by enum number, e.g. DVI2 (4) before
        /// HDMI1 (6) before DVI1 (21). ref also lets an implementation replace the caller's
        /// dictionary rather than fill it.
        /// </summary>
        int CheckSourceStatus(List<Types.Source> sources, ref SortedDictionary<Types.Source, Types.SourceStatus> status);

        int DeactivateSource();

        int SetPBPLayout(string layout);

        int GetPBPLayout(ref string layout);

        int SetPBPSourceCount(uint sourceCount);

        int GetPBPSourceCount(ref uint sourceCount);

        int SetPBPSourceOrder(uint sourceOrder);

        int GetPBPSourceOrder(ref uint sourceOrder);

        int SetPBPFocus(uint focus, Types.FocusType focusType);

        /// <summary>
        /// focusType goes in by value and only focus is handed back.
        /// </summary>
        int GetPBPFocus(ref uint focus, Types.FocusType focusType);

        int SetPreviewSource(Types.Source sourceType, String appID = "NoAppId");

        int SetPreviewSource(Types.Source sourceType, UInt64 serviceId, String appID = "NoAppId");

        int GetCurrentSourceInfoBeforePreview(ref Types.Source source);

        int StopPreviewSource();

        int SetMultiScreenOrder(string order);

        int GetMultiScreenOrder(ref string order);

        int GetWeakSignalHistory(ref List<string> signalHistory);
    }
}
