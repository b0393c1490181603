/*
 * Builds and owns one instance of each Tizen TV service, all sharing the injected logger, and
 * exposes them through core interfaces. Construction order follows the dependencies: the system
 * info manager exists before the TTS and MBR managers that take it. The KPI logger and the MBR
 * manager exist before the launch-request layout manager that needs them. Create and Destroy run
 * lifecycle steps on only some of the services.
 */
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.TizenTV.Commons.Infrastructures;

namespace VirtualRemoteControl.TizenTV.Infrastructures
{
	public class TizenTVServiceManager: IServiceManager
	{
		private ILogger _logger;
		private TizenTVTtsService _tts;
		private TizenTVSystemInfoManager _sysMgr;
		private TizenTVVirtualKeyManager _vkMgr;
		private TizenTVMbrManager _mbrMgr;
		private TizenTVUserPreferStorage _userStorage;
		private TizenTVAudioFeedbackManager _audioMgr;
		private TizenTVSwitchViewManager _switchMgr;
		private TizenTVLaunchRequestLayoutManager _launchRequestMgr;
		private TizenTVKpiLogger _kpi;
		public TizenTVServiceManager(ILogger logger)
		{
			_logger = logger;
			_userStorage = new TizenTVUserPreferStorage(_logger);
			_sysMgr = new TizenTVSystemInfoManager(_logger);
			_tts = new TizenTVTtsService(_logger, _sysMgr);
			_vkMgr = new TizenTVVirtualKeyManager(_logger);
			_mbrMgr = new TizenTVMbrManager(_logger, _sysMgr);
			_kpi = new TizenTVKpiLogger(_logger);
			_audioMgr = new TizenTVAudioFeedbackManager(_logger);
			_switchMgr = new TizenTVSwitchViewManager(_logger);
			_launchRequestMgr = new TizenTVLaunchRequestLayoutManager(_logger, _sysMgr, _kpi, _mbrMgr);
		}

		/// <summary>
		/// Only TTS, system info, virtual keys and user storage get a Create call here. The MBR,
		/// KPI, audio feedback, switch-view and layout managers are used as they were constructed.
		/// </summary>
		public void Create()
		{
			_logger.TraceBegin();
			_tts.Create();
			_sysMgr.Create();
			_vkMgr.Create();
			_userStorage.Create();
			_logger.TraceEnd();
		}

		/// <summary>
		/// Only TTS and virtual keys are torn down here, in the same relative order as in Create.
		/// </summary>
		public void Destroy()
		{
			_logger.TraceBegin();
			_tts.Destroy();
			_vkMgr.Destroy();
			_logger.TraceEnd();
		}

		public ISystemInfoManager SystemInfoManager { get => _sysMgr; }

		public IVirtualKeyManager VirtualKeyManager { get => _vkMgr; }

		public IUserStorage UserStorage { get => _userStorage; }

		public IAudioFeedbackManager AudioFeedbackManager { get => _audioMgr; }

		public ISwitchViewManager SwitchViewManger { get => _switchMgr; }

		public ILaunchRequestLayoutManager LaunchRequestLayoutManager { get => _launchRequestMgr; }

		public ITtsService TtsService { get => _tts; }

		public ILogger Logger { get => _logger; }

		public IKPILogger KPILogger { get => _kpi; }

		public IMbrManager MbrManager { get => _mbrMgr; }
	}
}
