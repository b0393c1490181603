/*
 * Declares the outcome of a page change as success, ignore or exit, and exposes page-change and
 * step-order operations on a class derived from Singleton. ChangePage builds its result with an
 * empty object initializer, which yields the enum's zero value, WIZARD_CHANGE_PAGE_SUCCESS.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.Wizard.Core;

internal sealed class WizardStepControlManager : Singleton<WizardStepControlManager>
{
    public enum WIZARD_CHANGE_PAGE_RESULT
    {
        WIZARD_CHANGE_PAGE_SUCCESS, /* suceed to change pages */
        WIZARD_CHANGE_PAGE_IGNORE, /* cannot change page, ignore changing pages */
        WIZARD_CHANGE_PAGE_EXIT, /* exit wiaard */
    }

    public void ChangeLanguage(bool isReversed)
    {
    }

    public WIZARD_CHANGE_PAGE_RESULT ChangePage(PageMovingDirections movingType, int step, string pageName)
    {
        return new WIZARD_CHANGE_PAGE_RESULT { };
    }

    public void SetNextPageForced(int pageIndex)
    {
    }

    public void SetNextPageWithSkip(int pageIndex)
    {
    }

    public void RestructOrderedPage()
    {
    }

    public void UpdateStepInfo(string curPage, string prevPage)
    {
    }
}
