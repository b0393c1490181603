namespace PanelKeyApp.Core.Infrastructures
{
    /// <summary>
    /// Defines the <see cref="ITtsService" />.
    /// TTS 기능을 제공하는 서비스 인터페이스
    /// </summary>
    public interface ITtsService
    {
        /// <summary>
        /// TTS 읽기 서비스를 수행한다
        /// </summary>
        /// <param name="text">The text<see cref="string"/>.</param>
        void Read(string text);

        /// <summary>
        /// TTS 서비스를 중지한다
        /// </summary>
        void Stop();
    }
}
