/*
 * Keeps a name-keyed table of wizard pages and forwards each lifecycle and query call to the page
 * registered under that name. Register adds pages and calls OnCreate on each newly added one.
 * UnRegister calls OnDestroy before removing the entry. Every forwarding method resolves the page
 * through Instance and does nothing, or returns false or null, for an empty or unknown name. Each
 * call runs inside a using-scoped CheckTime labeled with the hook and the page name.
 */
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.Wizard.Core;
internal sealed class WizardPageManager : Singleton<WizardPageManager>
{
    /// <summary>
    /// The field is declared nullable but is initialized here and never reassigned in this class,
    /// so most methods dereference it directly.
    /// </summary>
    private Dictionary<string, IWizardProdPage>? pagelist = new Dictionary<string, IWizardProdPage>();

    public Dictionary<string, IWizardProdPage>? GetPageList()
    {
        return pagelist;
    }

    /// <summary>
    /// The empty check must come first, because TryGetValue throws on a null key; on a miss tPage
    /// stays null and null is returned.
    /// </summary>
    public IWizardProdPage? Instance(string pagename)
    {
        using var ct = new CheckTime(@"pagename:" + pagename);
        IWizardProdPage? tPage;

        if (string.IsNullOrEmpty(pagename)) {
            FSLogger.Info("page name is Null");
            return null;
        }

        pagelist!.TryGetValue(pagename, out tPage);
        return tPage;
    }

    public void Register(Dictionary<string, IWizardProdPage>? pages)
    {
        if (pages == null) {
            FSLogger.Error("list is null");
            return;
        }

        foreach (KeyValuePair<string, IWizardProdPage> o in pages) {
            // A name already registered is logged and skipped; the remaining pages are still
            // registered.
            if (pagelist.ContainsKey(o.Key)) {
                FSLogger.Info("already contained :" + o.Key);
                continue;
            }

            FSLogger.Info("key:" + o.Key + ", PageName:" + o.Value.PageName);
            pagelist.Add(o.Key, o.Value);

            // Create must follow Add, since it looks the page up by name through Instance and
            // would find nothing before the entry exists.
            this.Create(o.Key);
        }
    }

    public void UnRegister(Dictionary<string, IWizardProdPage>? pages)
    {
        if (pages == null) {
            FSLogger.Error("list is null");
            return;
        }

        // Names that are not registered are logged and ignored.
        foreach (KeyValuePair<string, IWizardProdPage> o in pages) {
            FSLogger.Info($"key:{o.Key}, value:{o.Value}");

            if (pagelist.ContainsKey(o.Key)) {
                FSLogger.Info("contained :" + o.Key);

                // Destroy must run before Remove, because it resolves the page through Instance;
                // the page torn down is the one stored under the key, not necessarily o.Value.
                this.Destroy(o.Key);
                pagelist.Remove(o.Key);
            }
        }
    }

    public void Create(string pagename)
    {
        using var ct = new CheckTime(@"OnCreate:" + pagename);
        IWizardProdPage? p = this.Instance(pagename);

        if (p == null) {
            return;
        }

        p.OnCreate();
    }

    public void Destroy(string pagename)
    {
        using var ct = new CheckTime(@"OnDestroy:" + pagename);
        IWizardProdPage? p = this.Instance(pagename);

        if (p == null) {
            return;
        }

        p.OnDestroy();
    }

    /// <summary>
    /// Prepare, Show and Hide pass direction through unchanged, and this manager enforces no order
    /// among them.
    /// </summary>
    public void Prepare(string pagename, PageMovingDirections direction)
    {
        using var ct = new CheckTime(@"OnPrepare:" + pagename);
        IWizardProdPage? p = this.Instance(pagename);

        if (p == null) {
            return;
        }

        p.OnPrepare(direction);
    }

    public void Show(string pagename, PageMovingDirections direction)
    {
        using var ct = new CheckTime(@"OnShow:" + pagename);
        IWizardProdPage? p = this.Instance(pagename);

        if (p == null) {
            return;
        }

        p.OnShow(direction);
    }

    public void Hide(string pagename, PageMovingDirections direction)
    {
        using var ct = new CheckTime(@"OnHide:" + pagename);
        IWizardProdPage? p = this.Instance(pagename);

        if (p == null) {
            return;
        }

        p.OnHide(direction);
    }

    public bool Activity(string pagename)
    {
        using var ct = new CheckTime(@"WhetherActivity:" + pagename);
        IWizardProdPage? p = this.Instance(pagename);

        if (p == null) {
            FSLogger.Info(@"page is null : " + pagename);
            return false;
        }

        return p.WhetherActivity();
    }

    /// <summary>
    /// An unregistered name yields false, so the caller treats such a page as not skipped; unlike
    /// Activity, nothing is logged.
    /// </summary>
    public bool Skip(string pagename)
    {
        using var ct = new CheckTime(@"WhetherSkip:" + pagename);
        IWizardProdPage? p = this.Instance(pagename);

        if (p == null) {
            return false;
        }

        return p.WhetherSkip();
    }

    public void WizardObjectClick(string pagename, Components obj)
    {
        using var ct = new CheckTime(@"OnWizardObjectClick:" + pagename);
        IWizardProdPage? p = this.Instance(pagename);

        if (p == null) {
            return;
        }

        p.OnWizardObjectClick(obj);
    }

    /// <summary>
    /// reply is passed by reference to the page; for an unknown name it keeps the caller's value.
    /// </summary>
    public void PageMessage(string pagename, string from, string message, ref string reply)
    {
        using var ct = new CheckTime(@"OnPageMessage:" + pagename);
        IWizardProdPage? p = this.Instance(pagename);

        if (p == null) {
            return;
        }

        p.OnPageMessage(from, message, ref reply);
    }

    /// <summary>
    /// info is filled in place by the page; for an unknown name it is left as the caller passed it.
    /// </summary>
    public void DeveloperInfo(string pagename, ref DeveloperInfos info)
    {
        using var ct = new CheckTime(@"DeveloperInfo:" + pagename);
        IWizardProdPage? p = this.Instance(pagename);

        if (p == null) {
            return;
        }

        p.DeveloperInfo(ref info);
    }

    /// <summary>
    /// Notifies every registered page, including curPage and prePage themselves, in dictionary
    /// enumeration order under a single timing scope; null entries are skipped.
    /// </summary>
    public void PageChangedAll(string curPage, string prePage)
    {
        using var ct = new CheckTime(@"OnPageChangedAll");

        if (pagelist != null) {
            foreach (KeyValuePair<string, IWizardProdPage> o in pagelist) {
                o.Value?.OnPageChanged(curPage, prePage);
            }
        }
    }

    public void PagePassed(string pagename, List<string> passedpage, PageMovingDirections direction)
    {
        using var ct = new CheckTime(@"OnPagePassed:" + pagename);
        IWizardProdPage? p = this.Instance(pagename);

        if (p == null) {
            return;
        }

        p.OnPagePassed(passedpage, direction);
    }

    /// <summary>
    /// For an unknown name an error is logged and null is returned, so callers must check the
    /// result before use.
    /// </summary>
    public Layout GetPageLayout(string pagename)
    {
        using var ct = new CheckTime(@"GetPageLayout:" + pagename);
        IWizardProdPage? p = this.Instance(pagename);

        if (p == null) {
            FSLogger.Error(@"page is null : " + pagename);
            return null;
        }

        return p.PageLayout;
    }
}
