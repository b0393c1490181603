using System;

namespace Tizen.TV.System.PAM
{
    /// <summary>
    /// layer that covers the planes while the picture moves between engines
    /// </summary>
    internal interface TransitionEngine
    {
        event EventHandler FadeInFinished;
        event EventHandler FadeOutFinished;

        void SetImage(string url);
        void FadeIn(int durationMillisec);
        void FadeOut(int durationMillisec);
        void Show();
        void Hide();
        void Destroy();
        void SetStopFlag(bool value);
    }
}
