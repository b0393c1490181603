/*
 * Registers five page types with the version manager. Each class ID is paired with its Alloc
 * method wrapped in a DelegateFork, the shared version number and no doxygen text. A failed
 * registration is only logged, the remaining pages are still added, and true is returned in every
 * case.
 */
using Tizen.TV.Service.CoBA.Common;
namespace Tizen.TV.Service.ViewPlugin.Page
{
    public sealed class Factory : IViewPluginFactory
    {
        private static readonly int version = 20;
        public bool GetViewPlugin(ref ViewPluginPageVersionManager vvm)
        {
            FSLogger.DebugC("Add Edenview ViewPlugin Pages");

            AddViewPlugin(ref vvm, VPMediaPage.CLASS_ID, null,
                new DelegateFork(VPMediaPage.Alloc));

            AddViewPlugin(ref vvm, VPSettingPage.CLASS_ID, null,
                new DelegateFork(VPSettingPage.Alloc));

            AddViewPlugin(ref vvm, VPMenuPage.CLASS_ID, null,
                new DelegateFork(VPMenuPage.Alloc));

            AddViewPlugin(ref vvm, VPTabMediaPage.CLASS_ID, null,
                new DelegateFork(VPTabMediaPage.Alloc));

            AddViewPlugin(ref vvm, VPAccountPage.CLASS_ID, null,
                new DelegateFork(VPAccountPage.Alloc));



            return true;
        }

        private void AddViewPlugin(ref ViewPluginPageVersionManager vvm,
            string classID, string doxygen, DelegateFork function)
        {
            // A false return from Add is logged by class ID rather than thrown.
            if (!vvm.Add(classID, new ViewPluginAgent(
                function, version), doxygen))
            {
                FSLogger.ErrorC("Add %s1 failed", classID);
            }
        }
    }
}
