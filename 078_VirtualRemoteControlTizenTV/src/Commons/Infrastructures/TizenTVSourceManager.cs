/*
 * Reports the current input source kind. GetCurrentSourceKind returns a field set to RF at
 * construction, while the private GetCurrentSource fills the caller's source through a
 * main-profile source control that is disposed after each query.
 */
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using Tizen.TV.Broadcast.TVService;
using Types = Tizen.TV.Broadcast.TVService.Types;

namespace VirtualRemoteControl.TizenTV.Commons.Infrastructures
{
    public class TizenTVSourceManager
    {
        private ILogger _logger;

        /// <summary>
        /// Assigned only in the constructor, so GetCurrentSourceKind returns RF.
        /// </summary>
        private SourceKind _currentSource;

        public TizenTVSourceManager(ILogger logger)
        {
            _logger = logger;

            _currentSource = SourceKind.RF;
        }

        public SourceKind GetCurrentSourceKind()
        {
            _logger.Info($"{_currentSource}");
            return _currentSource;
        }

        private void GetCurrentSource(ref Types.Source source)
        {
            using (var sourceControl = TVServiceAPI.Instance().CreateSourceControl(Types.Profile.Main, 0))
            {
                sourceControl.GetCurrentSourceInfo(ref source);
                _logger.Info($"{source}");
            }
        }
    }
}
