/*
 * Plays the Tizen TV NUI audio feedback sounds for navigation and selection, writing a trace-begin
 * and trace-end log around each one.
 */
using VirtualRemoteControl.Core.Infrastructures;
//using VirtualRemoteControl.Core.View;

namespace VirtualRemoteControl.TizenTV.Infrastructures;
public class TizenTVAudioFeedbackManager : IAudioFeedbackManager
{ 
    ILogger _logger;

    public TizenTVAudioFeedbackManager(ILogger logger)
    {
        _logger = logger;
    }

    public void PlaySoundForNavigation()
    {
        _logger.TraceBegin();
        Tizen.TV.NUI.AudioFeedback.Instance.StateAudioFeedbackEnable = true;
        Tizen.TV.NUI.AudioFeedback.Instance.Play(Tizen.TV.NUI.AudioFeedback.Pattern.MoveNavigation);
        _logger.TraceEnd();
    }

    public void PlaySoundForSelect()
    {
        _logger.TraceBegin();
        // The enable flag is set on the shared AudioFeedback instance before every Play, so this
        // sound does not depend on the state that instance was last left in.
        Tizen.TV.NUI.AudioFeedback.Instance.StateAudioFeedbackEnable = true;
        var returnValue = Tizen.TV.NUI.AudioFeedback.Instance.Play(Tizen.TV.NUI.AudioFeedback.Pattern.Select);

        // A nonzero result from Play is logged as an error showing the raw value, and the method
        // still returns normally.
        if(returnValue != 0)
        {
            _logger.Error($"{returnValue}");
        }

       _logger.TraceEnd();
    }
}
