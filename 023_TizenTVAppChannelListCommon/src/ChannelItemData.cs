/*
 * Wraps one broadcast channel's ServiceData record as a bindable item for a channel list, exposing
 * its number, name, logo, lock state and present program as properties. Name, number, title and
 * logo are fetched on first read and cached in nullable fields, and most setters raise
 * PropertyChanged only when the value differs. Present-program data comes from a shared
 * HCProgramAPI; when it is missing, reads hand the item to ChannelDataFetcher and return a
 * default, and later FetchUIRelatedData or FetchProgramInfo fill the caches and notify.
 * Notifications are posted to the main loop and dropped while the static
 * EnableDataChangeNotification is false. Lock, time-lock and name edits are written into
 * ServiceData and pushed with UpdateServiceList.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Tizen.Applications;
using Tizen.TV.Application.Utility;
using Tizen.TV.Broadcast.ItvsHybridInfo;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.App.ChannelList.Common {
	/// <summary>
	/// The debugger shows ToString, which reads the cache fields directly rather than the
	/// properties, so inspecting or logging an item never triggers a fetch and unfetched values
	/// print empty.
	/// </summary>
	[DebuggerDisplay("{ToString()}")]
	public class ChannelItemData : INotifyPropertyChanged, ICloneable {
		/// <summary>
		/// Raised asynchronously on the main loop through NotifyPropertyChanged, never on the
		/// calling thread.
		/// </summary>
		public event PropertyChangedEventHandler? PropertyChanged;

		/// <summary>
		/// Captured from the ServiceData major in the constructor and changed only by
		/// UpdateOriginMajor, so it keeps the earlier major after the Major setter edits the
		/// record.
		/// </summary>
		protected ushort originMajor;

		private string DebugDisplay {
			get => $"[ChannelItemData: {(IsSelected ? "(*)" : "")} {channelType}, {channelNumber} {serviceName}, id:{serviceId}]";
		}

		public override string ToString() => DebugDisplay;

		/// <summary>
		/// CoreApplication.Post queues the action on the application main loop and returns at once,
		/// so handlers run after the caller has moved on.
		/// </summary>
		internal static void BeginInvokeOnMainThread(Action action) {
			CoreApplication.Post(action);
		}

		/// <summary>
		/// CallerMemberName fills in the calling property's name, so setters pass nothing, while
		/// computed properties are named explicitly with nameof. The static flag is checked when
		/// the change happens, so changes made while it is off are discarded, not queued. Handler
		/// exceptions are caught and logged inside the posted action.
		/// </summary>
		public void NotifyPropertyChanged([CallerMemberName] string propertyName = "") {
			if (!EnableDataChangeNotification) {
				Logger.Info("Notification not enabled, ignoring");
				return;
			}
			BeginInvokeOnMainThread(
				() => {
					try {
						PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
					} catch(Exception ex) {
						Logger.Fatal($"Exception on PropertyChange invoke: {ex}");
					}
				});
		}

		private bool isChecked = false;
		private bool isSelected = false;
		/// <summary>
		/// Null means not fetched yet; an empty string means a fetch found no program, which the
		/// Title getter keeps but FetchUIRelatedData refetches.
		/// </summary>
		private string? programName = null;
		private string? programIcons = null;
		protected string? serviceName = null;
		private string? logoURL = null;
		private string? channelNumber = null;
		protected ServiceData? data = null;
		/// <summary>
		/// The present program; while null, ProgramData() asks ChannelDataFetcher for it and every
		/// program-based property returns its default.
		/// </summary>
		private IHCProgram? programData = null;
		/// <summary>
		/// The last percentage computed by Progress, kept so UpdateProgramProgress can detect a
		/// change.
		/// </summary>
		private uint programProgress = 0;
		private bool activeItemForReorder = false;
		private ulong serviceId = 0;
		private RecordingMode recordingMode = RecordingMode.Unknown;
		private ChannelType channelType = ChannelType.Invalid;
		/// <summary>
		/// Exposed as FetchRequestSent; UpdateProgramInfo clears it before requesting a forced
		/// fetch.
		/// </summary>
		private bool fetchRequesSent = false;
		/// <summary>
		/// Set by UpdateProgramInfo and read by FetchProgramInfo to decide whether program icons
		/// are refreshed too.
		/// </summary>
		private bool HandleProgramIcons = false;

		/// <summary>
		/// A real selection change also clears the cached program icons without raising a
		/// ProgramIcons notification; only IsSelected is announced.
		/// </summary>
		public bool IsSelected {
			get {
				return isSelected;
			}

			set {
				var selectionChanged = isSelected != value;
				Logger.Debug($"isSelected {isSelected} -> {value} for channel = {this} selectionChanged = {selectionChanged}, {GetHashCode()}");
				isSelected = value;
				if (selectionChanged) {
					programIcons = null;
					NotifyPropertyChanged();
				}
			}
		}

		/// <summary>
		/// A channel counts as disabled whenever it is not remembered, which includes an item with
		/// no ServiceData.
		/// </summary>
		public virtual bool IsDisabled {
			get {
				var disabled = !IsRemembered;
				Logger.Debug($"disabled={disabled}");
				return disabled;
			}
		}

		public bool IsChecked {
			get => isChecked;
			set {
				Logger.Debug($"{value}");
				if (isChecked != value) {
					Logger.Debug("");
					isChecked = value;
					NotifyPropertyChanged();
				}
			}
		}

		/// <summary>
		/// The null-forgiving read returns null for an item built with the protected parameterless
		/// constructor.
		/// </summary>
		public ServiceData ServiceData {
			get => data!;
		}

		public virtual ulong ServiceId {
			get => serviceId;
		}

		/// <summary>
		/// One instance shared by every channel item.
		/// </summary>
		static HCProgramAPI hcProgramApi = new HCProgramAPI();

		/// <summary>
		/// Leaves data null, so data-checking members fall back to defaults such as Major 0 and
		/// LockedMode TotalLocked.
		/// </summary>
		protected ChannelItemData() { }

		/// <summary>
		/// Static, so turning it on or off affects every item at once; it starts off, so no
		/// notifications go out until enabled.
		/// </summary>
		public static bool EnableDataChangeNotification = false;

		/// <summary>
		/// Service id and channel type are read once here and never refreshed, whereas Major and
		/// Minor read the record live.
		/// </summary>
		public ChannelItemData(ServiceData d) {
			data = d;
			serviceId = d.GetServiceId();
			channelType = (ChannelType)d.Get(ServiceDataTag.ChannelType);
			originMajor = (ushort)d.GetMajor();
		}

		/// <summary>
		/// The clone shares the same ServiceData object, so a Major edit or time lock through
		/// either item changes both. Only the name, title, logo and number caches are copied;
		/// program data, selection, icons and recording state start empty, and originMajor is taken
		/// from the record's current major.
		/// </summary>
		public object Clone() {
			var clone = new ChannelItemData(data!);
			clone.programName = programName;
			clone.serviceName = serviceName;
			clone.logoURL = logoURL;
			clone.channelNumber = channelNumber;
			return clone;
		}

		/// <summary>
		/// Program data is loaded first so FetchTitle sees the new program. The title is refetched
		/// when empty or forced and assigned through Title so listeners are notified. The logo is
		/// fetched only when unset or forced, and an empty result is ignored so the current or
		/// default icon stays.
		/// </summary>
		public void FetchUIRelatedData(bool force) {
			Logger.Debug($"start [{ServiceId}], force:{force}");

			FetchProgramData(force);

			if (string.IsNullOrEmpty(programName) || force) {
				var tmpProgramName = FetchTitle();
				if (programName != tmpProgramName) {
					Title = tmpProgramName;
				}
			}
			Logger.Debug("title: '" + programName + "'");

			if (logoURL == null || force) {
				var logo = FetchMainIcon();
				if (logoURL != logo && !(string.Empty.Equals(logo))) {
					Logger.Debug("Set " + logo + " as MainIcon");
					MainIcon = logo;
				}
			}
			Logger.Debug($"icon: '{logoURL}'");

			Logger.Debug($"end [{this}]");
		}

		public string FetchChannelName() {
			Logger.Debug("GetMultilanguageServiceName");
			var ret = ChannelUtils.GetMultilanguageServiceName(data!);
			Logger.Debug("GetMultilanguageServiceName end");
			return ret;
		}

		/// <summary>
		/// The first fetched name is cached for the item's lifetime; only the setter replaces it.
		/// </summary>
		public virtual string ChannelName {
			get {
				Logger.Debug("");
				if (serviceName != null) {
					Logger.Debug($"already have ChannelName");
					return serviceName;
				}
				else {
					Logger.Debug($"Fetching ChannelName for {ServiceId}");
					serviceName = FetchChannelName();
					Logger.Debug($"ChannelName for {ServiceId} is {serviceName}");
					return serviceName;
				}
			}
			set {
				if (serviceName != value) {
					serviceName = value;
					NotifyPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Returns an empty string while no program is loaded; the ProgramData() call has already
		/// queued a fetch by then.
		/// </summary>
		public string FetchTitle() {
			if (ProgramData() == null) {
				Logger.Error("Fail to get programData");
				return "";
			}
			var res = programData!.Title();
			Logger.Fatal("programName = '" + res + "'");
			return res;
		}

		/// <summary>
		/// The title property cached in the ChannelItemData starting at nul.
		/// Until it becomes non-null, the fetching is done via <see cref="FetchTitle"/>. Which triggers fetching
		/// and returns nothing if the fetch is ongoing.
		/// </summary>
		public string Title {
			get {
				if (programName != null) {
					Logger.Debug($"already have Title");
					return programName;
				}
				else {
					Logger.Debug($"Fetching Title for {ServiceId}");
					programName = FetchTitle();
					Logger.Debug($"Title for {ServiceId} is {programName}");
					return programName;
				}
			}
			set {
				if (programName != value) {
					programName = value;
					NotifyPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Not fetched lazily; filled only by UpdateProgramIcons.
		/// </summary>
		public string? ProgramIcons {
			get {
				return programIcons;
			}
			set {
				if (programIcons != value) {
					programIcons = value;
					NotifyPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Not cached; every read asks the program object again.
		/// </summary>
		public string ProgramDetailInfo {
			get {
				if (ProgramData() == null) {
					Logger.Error("Fail to get programData");
					return "";
				}
				var res = programData!.Detail();
				Logger.Debug("programDetail = '" + res + "'");
				return res;
			}
		}

		/// <summary>
		/// Null when no program is loaded or its start time is 0. The start is seconds since the
		/// Unix epoch in UTC; for example start 3600 with duration 1800 gives 01:00 to 01:30 UTC on
		/// 1970-01-01 before formatting.
		/// </summary>
		public string? ProgramTimeInfo {
			get {
				if (ProgramData() == null) {
					Logger.Error("Fail to get programData");
					return null;
				}

				if (ProgramStartTime == 0) {
					Logger.Error("No program start time");
					return null;
				}

				var startTime = GetDTCTime(ProgramStartTime);
				var endTime = startTime.AddSeconds(ProgramDuration);

				return Utils.GetStartAndEndTimeString(startTime, endTime);
			}
		}

		/// <summary>
		/// Returns an empty string without data; TVSUtil formats the number from the cached channel
		/// type plus the record's major and minor.
		/// </summary>
		public string FetchChannelNumber() {
			if (data == null) {
				Logger.Error("data is null");
				return "";
			}
			var res = TVSUtil.GetChannelNumber(channelType, (ushort)data.GetMajor(), (ushort)data.GetMinor());
			Logger.Debug("GetChannelNumber: " + res);
			return res;
		}

		/// <summary>
		/// Cached after the first fetch; the Major setter later overwrites it with the bare major.
		/// </summary>
		public virtual string? ChannelNumber {
			get {
				if (channelNumber != null)
					return channelNumber;
				else {
					Logger.Debug($"Fetching ChannelNumber for {ServiceId}");
					channelNumber = FetchChannelNumber();
					Logger.Debug($"ChannelNumber for {ServiceId} is {channelNumber}");
					return channelNumber;
				}
			}
			set {
				if (channelNumber != value) {
					channelNumber = value;
					NotifyPropertyChanged();
				}
			}
		}


		public long ProgramDuration {
			get {
				if (ProgramData() == null) {
					Logger.Error("Fail to get programData");
					return 0;
				}

				return programData!.Duration();
			}
		}

		public ulong ProgramStartTime {
			get {
				if (ProgramData() == null) {
					Logger.Error("Fail to get programData");
					return 0;
				}

				return programData!.StartTime();
			}
		}

		/// <summary>
		/// The setter changes only the in-memory record; nothing is pushed to the service here. It
		/// replaces ChannelNumber with the plain major, so 7 becomes "7" with no minor part, and it
		/// raises notifications for both ChannelNumber and Major.
		/// </summary>
		public virtual ushort Major {
			get => (ushort)(data == null ? 0 : data.GetMajor());
			set {
				if (data != null && Major != value) {
					data.SetMajor(value);
					ChannelNumber = value.ToString();
					NotifyPropertyChanged();
				}
			}
		}

		public ushort OriginMajor {
			get => originMajor;
		}

		public virtual ushort Minor {
			get {
				return (ushort)(data == null ? 0 : data.GetMinor());
			}
		}

		/// <summary>
		/// The null-forgiving result may still be empty; FetchUIRelatedData skips empty logos.
		/// </summary>
		public string FetchMainIcon() {
			string tmpLogo = TVSUtil.GetChannelLogo(ServiceId, IsVirtualChannel)!;
			Logger.Debug("tmpLogo: " + tmpLogo);
			return tmpLogo;
		}

		/// <summary>
		/// Picks the TV Plus default icon for virtual channels and the ordinary channel default
		/// otherwise, going by the IsVirtualChannel property.
		/// </summary>
		protected string GetDefaultIcon(bool isVirtualChannel) {
			if (!IsVirtualChannel) {
				return CLResourceUtility.GetResourcePath(CLResourceUtility.Resources.ChannelDefaultIcon);
			}
			else
				return CLResourceUtility.GetResourcePath(CLResourceUtility.Resources.ChannelDefaultTVPlusIcon);
		}

		/// <summary>
		/// The stored value may be boxed as int or ushort. A non-negative int is cast to ushort, so
		/// 480 gives 480, while -1 or any other type gives 0. The tag is read up to three times,
		/// only for logging and type checks.
		/// </summary>
		public ushort LockedTimeStart {
			get {
				if (data == null) {
					Logger.Error("data is null");
					return 0;
				}
				var val = data.Get(ServiceDataTag.SVC_DATA_TIME_LOCKED_START);
				Logger.Debug($"type: {val.GetType().FullName} val: {val}");
				Logger.Info("");

				var res = data.Get(ServiceDataTag.SVC_DATA_TIME_LOCKED_START);
				if (res is int intVal) {
					Logger.Info($"res: {intVal}");
					if (intVal >= 0) {
						return (ushort)intVal;
					}
				}
				else if (res is ushort ushortVal) {
					Logger.Info($"res: {ushortVal}");
					return ushortVal;
				}
				else {
					Logger.Error("unsuccesfull cast");
					var t = data.Get(ServiceDataTag.SVC_DATA_TIME_LOCKED_START);
					Logger.Error($"unsuccesfull cast {t} {t.GetType().FullName}");
				}
				Logger.Info("");
				return 0;
			}
		}

		/// <summary>
		/// Returns the value of the time-lock duration tag, converted by the same rules as
		/// LockedTimeStart.
		/// </summary>
		public ushort LockedTimeEnd {
			get {
				if (data == null) {
					Logger.Error("data is null");
					return 0;
				}
				var val = data.Get(ServiceDataTag.SVC_DATA_TIME_LOCKED_DURATION);
				Logger.Debug($"type: {val.GetType().FullName} val: {val}");
				Logger.Info("");
				var res = data.Get(ServiceDataTag.SVC_DATA_TIME_LOCKED_DURATION);
				if (res is int intVal) {
					Logger.Info($"res: {intVal}");
					if (intVal >= 0) {
						return (ushort)intVal;
					}
				}
				else if (res is ushort ushortVal) {
					Logger.Info($"res: {ushortVal}");
					return ushortVal;
				}
				else {
					Logger.Error("unsuccesfull cast");
					var t = data.Get(ServiceDataTag.SVC_DATA_TIME_LOCKED_DURATION);
					Logger.Error($"unsuccesfull cast {t} {t.GetType().FullName}");
				}
				Logger.Info("");
				return 0;
			}
		}

		/// <summary>
		/// Determines if the channels logo is the default one
		/// </summary>
		/// <returns>true if its the default icon</returns>
		public bool IsDefaultIcon() {
			return MainIcon == GetDefaultIcon(IsVirtualChannel);
		}

		/// <summary>
		/// While no logo is cached, each read queues a non-forced fetch and returns the default
		/// path without storing it.
		/// </summary>
		public virtual string MainIcon {
			get {
				if (logoURL != null) {
					return logoURL;
				}
				else {
					ChannelDataFetcher.FetchData(this, false);
					var res = GetDefaultIcon(IsVirtualChannel);
					Logger.Fatal("logoURL: " + res);
					return res;
				}
			}
			set {
				if (logoURL != value) {
					Logger.Debug("MainIcon changed to " + value);
					logoURL = value;
					NotifyPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Any stored value above zero counts as a favorite; no data counts as not a favorite.
		/// </summary>
		public virtual bool IsFavorite {
			get {
				Logger.Fatal("s");
				var r = (data == null) ? 0 : (int)data.Get(ServiceDataTag.SVC_DATA_FAV_CHANNEL);
				Logger.Fatal("e r=" + r.ToString());
				return r > 0;
			}
		}

		public virtual DynamicStatus DynamicStatus {
			get {
				return data == null ? DynamicStatus.Normal : (DynamicStatus)data.Get(ServiceDataTag.SVC_DATA_DYNAMIC_STATUS);
			}
		}

		/// <summary>The channel's lock as the manager's PIG info shows it: insecure, locked or unlocked.</summary>
		public LockVariant GetLockVariant() {
			if (IsInsecure) {
				return LockVariant.Insecure;
			}
			return IsLocked ? LockVariant.Locked : LockVariant.Unlocked;
		}

		/// <summary>
		/// Every mode except Normal and ChannelUnLocked counts as locked, TimeLocked included.
		/// Without data this is false, although LockedMode then reports TotalLocked.
		/// </summary>
		public bool IsLocked {
			get {
				return data != null && data.GetLockedMode() is not (LockedMode.Normal or LockedMode.ChannelUnLocked);
			}
		}

		public LockedMode LockedMode {
			get {
				return data == null ? LockedMode.TotalLocked : data.GetLockedMode();
			}
			// Changes only the in-memory record, and notifies on every assignment, even an
			// unchanged one or one ignored for lack of data.
			set {
				data?.SetLockedMode(value);
				NotifyPropertyChanged();
			}
		}

		/// <summary>
		/// Sets the time lock
		/// </summary>
		/// <param name="startTime">SVC_DATA_TIME_LOCKED_START: The start time of the time locked</param>
		/// <param name="endTime">SVC_DATA_TIME_LOCKED_DURATION: The duration of the time that has to be locked</param>
		public void SetTimeLockedJustForTest(ushort startTime, ushort endTime) {
			Logger.Debug($"startTime: {startTime} endTime:  {endTime}");
			ServiceData? sdata = ChannelUtils.GetAdditionalServiceData(ServiceId);
			if (sdata == null) {
				Logger.Error("sdata is null");
				return;
			}
			sdata.Set(ServiceDataTag.SVC_DATA_TIME_LOCKED_START, (int)startTime);
			sdata.Set(ServiceDataTag.SVC_DATA_TIME_LOCKED_DURATION, (int)endTime);
			sdata.SetLockedMode(LockedMode.TimeLocked);
			data!.SetLockedMode(LockedMode.TimeLocked);
			sdata.Set(ServiceDataTag.SVC_DATA_DENOTIFIABLE, true);

			var svcList = new global::System.Collections.Generic.List<ServiceData>();
			svcList.Add(sdata);

			// The service is disposed when the method exits, including the early return when
			// creation fails.
			using var service = TVServiceAPI.Instance().CreateService();
			Logger.Debug("");
			if (service == null) {
				Logger.Error("Create Service failed");
				return;
			}

			// A positive count from UpdateServiceList counts as success; the outcome is only
			// logged and not returned.
			if (service.UpdateServiceList(svcList) > 0) {
				Logger.Info("update services successfully.");
			}
			else {
				Logger.Error("fail to update services");
			}
		}

		/// <summary>
		/// Sets the time lock
		/// </summary>
		/// <param name="startTime">SVC_DATA_TIME_LOCKED_START: The start time of the time locked</param>
		/// <param name="endTime">SVC_DATA_TIME_LOCKED_DURATION: The duration of the time that has to be locked</param>
		public void SetTimeLocked(ushort startTime, ushort endTime) {
			if (data == null) return;

			Logger.Debug($"startTime: {startTime} endTime:  {endTime}");
			data.Set(ServiceDataTag.SVC_DATA_TIME_LOCKED_START, (int)startTime);
			data.Set(ServiceDataTag.SVC_DATA_TIME_LOCKED_DURATION, (int)endTime);
			data.SetLockedMode(LockedMode.TimeLocked);
			data.Set(ServiceDataTag.SVC_DATA_DENOTIFIABLE, true);

			var svcList = new global::System.Collections.Generic.List<ServiceData> { data };

			using var service = TVServiceAPI.Instance().CreateService();
			Logger.Debug("");
			if (service == null) {
				Logger.Error("Create Service failed");
				return;
			}

			if (service.UpdateServiceList(svcList) > 0) {
				Logger.Info("update services successfully.");
			}
			else {
				Logger.Error("fail to update services");
			}
		}

		/// <summary>
		/// Only a CAS value of exactly 1 counts as scrambled.
		/// </summary>
		public virtual bool IsScrambled {
			get {
				int val = data == null ? 0 : (int)data.Get(ServiceDataTag.SVC_DATA_CAS);
				return val == 1;
			}
		}

		/// <summary>
		/// Always false when ATSC 3.0 certificates are unsupported. Otherwise the ATSC3 flag must
		/// be 1 and the user-defined flag 02 anything but 1; data must be present.
		/// </summary>
		public virtual bool IsInsecure {
			get {
				if (!TVSCache.IsATSC3CertificateSupported) {
					return false;
				}
				var isInitialized = (int)data!.Get(ServiceDataTag.SVC_DATA_STVS_ATSC3) == 1;
				var isCertified = (int)data!.Get(ServiceDataTag.STVS_SVC_DATA_USER_DEFINED_FLAG02) == 1;
				return isInitialized && !isCertified;
			}
		}

		/// <summary>
		/// True only when data exists and its visible flag is exactly 1.
		/// </summary>
		public bool IsRemembered {
			get {
				var res = (data != null) && ((int)data.Get(ServiceDataTag.SVC_DATA_VISIBLE) == 1);
				Logger.Debug($"isRemembered={res}");
				return res;
			}
		}

		/// <summary>
		/// Unknown means not queried yet, so PVRState is asked on the first read; setting Unknown
		/// forces another query on the next read. The setter always notifies.
		/// </summary>
		public virtual RecordingMode Recording {
			get {
				if (recordingMode == RecordingMode.Unknown) {
					recordingMode =  PVRState.Instance.IsRecordingOrTimeShift(ServiceId);
				}
				return recordingMode;
			}
			set {
				recordingMode = value;
				NotifyPropertyChanged();
			}
		}

		public bool IsVirtualChannel {
			get {
				return channelType == ChannelType.VirtualChannel;
			}
		}

		/// <summary>
		/// Counts seconds from 1970-01-01 UTC; 86400 gives 1970-01-02 00:00 UTC, and values past
		/// DateTime.MaxValue make AddSeconds throw.
		/// </summary>
		public static DateTime GetDTCTime(ulong seconds) {
			var refTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			return refTime.AddSeconds(seconds);
		}

		public ChannelType ChannelType {
			get => channelType;
		}

		public bool IsATSC3Channel {
			get {
				return data != null && (int)data.Get(ServiceDataTag.SVC_DATA_STVS_ATSC3) == 1;
			}
		}

		public virtual bool IsAnalogChannel {
			get {
				switch(ChannelType) {
				case ChannelType.AnalogTV:
				case ChannelType.AnalogRadio:
					return true;
				}
				return false;
			}
		}

		public virtual bool IsDigital {
			get {
				switch(ChannelType) {
				case ChannelType.DTV:
				case ChannelType.DataService:
				case ChannelType.DirectTuning:
					return true;
				}
				return false;
			}
		}


		/// <summary>
		/// The base item always reports a real channel; subclasses may override.
		/// </summary>
		public virtual bool IsRealChannel {
			get {
				return true;
			}
		}

		/// <summary>
		/// The current program percentage progress: 0-100.
		/// When there is no programData, then 0.
		/// </summary>
		public uint Progress {
			get {
				if (ProgramData() == null) {
					Logger.Error("programData is null");
					return 0;
				}
				var UtcDuration = programData!.Duration();
				if (UtcDuration <= 0) {
					Logger.Debug($"programData.UtcDuration({UtcDuration}) <=0");
					return 0;
				}

				Logger.Performance($"[BEGIN] ");
				// desiredTime : time which want to get progress percentage.
				var desiredTime = DateTime.MaxValue;

				try {
					if (IsVirtualChannel) {
						Logger.Debug("realtime");
						desiredTime = TimeUtil.ConvertToLocalTime(DateTime.UtcNow);
					}
					else {
						Logger.Debug("TVS time");
						desiredTime = TimeUtil.CurrentTime;
					}
				}
				catch (Exception e) {
					Logger.Error("Exception: " + e.Message);
					return 0;
				}

				Logger.Debug($"startTime={programData.StartTime()}");
				var programStartTime = GetDTCTime(programData.StartTime());
				Logger.Debug($"DateTime(startTime)={programStartTime}");
				var localProgramStartTime = TimeUtil.ConvertToLocalTime(programStartTime);
				Logger.Debug($" ConvertToLocalTime(startTime)={localProgramStartTime}");

				if (localProgramStartTime > desiredTime) {
					// The program did not start yet.
					Logger.Debug($"prog did not started yet: currTime[{desiredTime}], progStartTime[{localProgramStartTime}]");
				}
				else if (localProgramStartTime.AddSeconds(UtcDuration) < desiredTime) {
					// programming already finished.
					Logger.Debug($"prog already finished: currTime[{desiredTime}], progStartTime[{localProgramStartTime}], duration[{programData.Duration()}]");
					programProgress = 100;
				}
				else {
					var durationTime = (desiredTime - localProgramStartTime).TotalSeconds;

					var floatProgress = (float)durationTime / UtcDuration * 100.0f;

					Logger.Debug($"float={floatProgress}");
					programProgress = Convert.ToUInt32(Math.Round(floatProgress));

					Logger.Debug($"currTime[{desiredTime}], progStartTime[{localProgramStartTime}], duration[{programData.Duration()}], playingPercent[{programProgress}]");
				}

				Logger.Performance($"[END] ({programProgress}%)");
				return programProgress;
			}
		}
    
		/// <summary>
		/// Cleared by UpdateProgramInfo just before it requests a forced fetch.
		/// </summary>
		public bool FetchRequestSent { 
			get => fetchRequesSent; 
			set => fetchRequesSent = value;
		}

    /// <summary>
    /// Skipped in remote channel mode. Otherwise it records the current major as the origin and
    /// marks the record denotifiable, without pushing it.
    /// </summary>
    public void UpdateOriginMajor() {
	    if (!TVSUtil.IsRemoteChannelMode() && originMajor != Major) {
		    originMajor = Major;
		    data?.Set(ServiceDataTag.SVC_DATA_DENOTIFIABLE, true);
	    }
    }

		public string GetMajorDisplay() {
			return TVSUtil.GetMajorDisplay(Major)!;
		}

		/// <summary>
		/// A synchronous call whose result replaces programData even when null, so a forced refresh
		/// can clear a loaded program; the return code is only logged.
		/// </summary>
		public void FetchProgramData(bool force = false) {
			if (programData == null || force) {
				Logger.Debug($"GetPresentProgram for {ServiceId}");
				var (retVal, program) = hcProgramApi.GetPresentProgram(ServiceId);
				Logger.Debug($"GetPresentProgram end {ServiceId}, ret: {retVal}");
				programData = program;
			}
		}

		/// <summary>
		/// Get program data, which will call FetchData if the the present program data is not available.
		/// </summary>
		/// <returns></returns>
		private IHCProgram? ProgramData() {
			if (programData != null) {
				return programData;
			}
			ChannelDataFetcher.FetchData(this, false);
			return null;
		}

		/// <summary>
		/// Both flags are set before the forced fetch is requested so that the fetch sees the new
		/// icon choice and a cleared request flag.
		/// </summary>
		public void UpdateProgramInfo(bool withIcons) {
			Logger.Debug($"Fetching Program info START {this}");
			HandleProgramIcons = withIcons;
			FetchRequestSent = false;
			ChannelDataFetcher.FetchData(this, true);
			Logger.Debug($"Fetching Program info END {this}");
		}

		/// <summary>
		/// Does an update of the icons, times and title / description.
		/// </summary>
		public void FetchProgramInfo() {
			Logger.Debug($"Fetching Program info START {this}");
			var oldProgTimes = ProgramTimeInfo;
			var oldProgTitle = programData?.Title();
			var oldProgDetails = programData?.Detail();
			FetchUIRelatedData(true);
			var newProgTimes = ProgramTimeInfo;
			var newProgTitle = programData?.Title();
			var newProgDetails = programData?.Detail();
			if (oldProgTimes != newProgTimes) {
				Logger.Debug($"Program times changed, '{oldProgTimes}' -> '{newProgTimes}'");
				NotifyPropertyChanged(nameof(ProgramTimeInfo));
				NotifyPropertyChanged(nameof(Progress));
			}
			if (oldProgDetails != newProgDetails) {
				Logger.Debug("Program details changed, old: '" + oldProgDetails + "'");
				Logger.Debug("Program details changed, new: '" + newProgDetails + "'");
				NotifyPropertyChanged(nameof(ProgramDetailInfo));
			}
      if (HandleProgramIcons) {
        UpdateProgramIcons();
      }
			Logger.Debug($"Fetching Program info END {this}");
		}

		/// <summary>
		/// Changes the program icons, if necessary
		/// </summary>
		public void UpdateProgramIcons() {
			Logger.Debug("");
			string currIcons = this.programIcons!;
			string newIcons = TVSUtil.GetCurrentProgramInfo(ServiceId)!;

			if (currIcons != newIcons) {
				Logger.Debug("Program icons changed, old: '" + currIcons + "'");
				Logger.Debug("Program icons changed, new: '" + newIcons + "'");
				ProgramIcons = newIcons;
			}
		}

		/// <summary>
		/// Notifies the UI, if the program progress has changed.
		/// </summary>
		public void UpdateProgramProgress() {
			Logger.Debug("");
			uint currProgress = programProgress;
			uint newProgress = Progress;

			if (currProgress != newProgress) {
				Logger.Debug($"progress changed {currProgress}%->{newProgress}% {this}");
				NotifyPropertyChanged(nameof(Progress));
			}
		}

		/// <summary>
		/// The name is trimmed, stored under the handler-name tag, marked denotifiable and pushed;
		/// the cached ChannelName and its listeners are not updated.
		/// </summary>
		public void UpdateServiceName(string serviceName) {
			Logger.Debug("serviceName: " + serviceName);
			if (data == null) return;

			this.data.Set(ServiceDataTag.SVC_DATA_HANDLER_NAME, serviceName.Trim());
			this.data.Set(ServiceDataTag.SVC_DATA_DENOTIFIABLE, true);

			var svcList = new global::System.Collections.Generic.List<ServiceData> { data };

			using var service = TVServiceAPI.Instance().CreateService();
			Logger.Debug("");
			if (service == null) {
				Logger.Error("Create Service failed");
				return;
			}

			if (service.UpdateServiceList(svcList) > 0) {
				Logger.Info("update services successfully.");
			}
			else {
				Logger.Error("fail to update services");
			}
		}

		/// <summary>
		/// A plain flag with no change notification.
		/// </summary>
		public bool ActiveItemForReorder {
			get {
				return activeItemForReorder;
			}

			set {
				activeItemForReorder = value;
			}
		}
	}
}
