/*
 * Fades one NUI view in or out by animating its Opacity property: fade-in goes to 1.0 over 833 ms
 * and fade-out goes to 0.0 over 500 ms. SetView must be called before either Process method,
 * otherwise the fade does nothing. Callers attach completion handlers with AddMotion and detach
 * the same delegates with RemoveMotion. Each Animation object is reused and cleared before every
 * run.
 */
namespace Tizen.TV.Service.Wizard.Core;
using Tizen.TV.Service.CoBA.Common;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;


internal sealed class WizardMotionController
{
    public enum WizardAppMotionType
    {
        MotionFadeIn = 0,
        MotionFadeOut,
    };

    /// <summary>
    /// Fade-in and fade-out use separate Animation objects so their Finished handlers stay
    /// distinct, and both objects live as long as the controller.
    /// </summary>
    private Animation fadeInAni = new Animation();
    private Animation fadeOutAni = new Animation();
    private View view = null;

    public void SetView(View objView)
    {
        // objView must not be null, because its Name is read before the assignment.
        FSLogger.Info(@"view name = " + objView.Name);
        view = objView;
    }

    public void AddMotion(EventHandler endFadeIn, EventHandler endFadeOut)
    {
        FSLogger.Info(@"AddMotion");
        // Delegates accumulate with +=, so calling AddMotion twice with the same handler makes it
        // run twice per finish, and RemoveMotion removes one subscription per call.
        fadeInAni.Finished += endFadeIn;
        fadeOutAni.Finished += endFadeOut;
    }

    public void RemoveMotion(EventHandler endFadeIn, EventHandler endFadeOut)
    {
        FSLogger.Info(@"RemoveMotion");
        fadeInAni.Finished -= endFadeIn;
        fadeOutAni.Finished -= endFadeOut;
    }

    public void ProcessFadeIn(bool opacityinit = true)
    {
        FSLogger.Info(@"ProcessFadeIn");
        DoFadeInAnimation(opacityinit);
    }

    public void ProcessFadeOut(bool opacityinit = true)
    {
        FSLogger.Info(@"ProcessFadeOut");
        DoFadeOutAnimation(opacityinit);
    }

    private void DoFadeInAnimation(bool opacityinit)
    {
        FSLogger.Info("wizard fade in ani.");
        if (fadeInAni != null && view != null)
        {
            FSLogger.Info(@"objView.Name = " + view.Name);
            // Clear drops the previous run's animator, so repeated fades do not stack a second
            // opacity animator onto the same Animation.
            fadeInAni.Clear();

            // With opacityinit false the fade starts from the current opacity, for example 0.4
            // rising to 1.0 over the same 833 ms.
            if (opacityinit)
            {
                view.Opacity = 0;
            }

            // Start time 0 and end time 833 are in milliseconds, so the animation runs for its
            // whole duration with no delay.
            fadeInAni.AnimateTo(view, "Opacity", 1.0f, 0, 833);
            fadeInAni.Play();
        }
    }

    private void DoFadeOutAnimation(bool opacityinit)
    {
        FSLogger.Info("wizard fade out ani.");
        // Unlike fade-in, a missing view or animation is logged before doing nothing.
        if (fadeOutAni == null || view == null)
        {
            FSLogger.Info($"fadeOutAni:{fadeOutAni},view:{view}");
        }
        else
        {
            FSLogger.Info(@"objView.Name = " + view.Name);
            fadeOutAni.Clear();

            if (opacityinit)
            {
                view.Opacity = 1.0f;
            }

            fadeOutAni.AnimateTo(view, "Opacity", 0.0f, 0, 500);
            fadeOutAni.Play();
        }
    }

    private void OnFadeInAniFinished(object sender, EventArgs e)
    {
        FSLogger.Info(@"OnFadeInAniFinished");
    }

    private void OnFadeOutAniFinished(object sender, EventArgs e)
    {
        FSLogger.Info(@"OnFadeOutAniFinished");
    }
}
