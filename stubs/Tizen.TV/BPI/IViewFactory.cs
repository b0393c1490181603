// Stand-in for the TV platform's BPI library (Tizen.TV.Service.CoBA.BPI.Library): a plug-in's maker of views for UI JSON.
using System.Drawing;

namespace Tizen.TV.Service.CoBA.BPI.Library
{
    public interface IViewFactory<TView>
    {
        string[] GetSupportedUiTypes();

        bool CanCreateView(string json);

        TView CreateOrUpdateView(string json, TView oldView);

        Size? GetUnfocusedSize(string json);

        Size? GetFocusedSize(string json);

        void OnFocused(TView view);

        void OnUnfocused(TView view);

        void OnClicked(TView view);
    }
}
