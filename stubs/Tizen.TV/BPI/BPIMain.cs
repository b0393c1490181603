// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): an app whose lifecycle the presentation relays.
namespace Tizen.TV.Service.CoBA.BPI
{
    public interface BPIMain
    {
        string Title { get; }

        void OnCreate();

        void OnTerminate();

        void OnPause();

        void OnResume();

        void OnShow();

        void OnHide();

        void OnLowMemory();

        void OnLocaleChanged(string changedLocale);

        void OnAppControlReceived(AppControlEventArgs e);
    }
}
