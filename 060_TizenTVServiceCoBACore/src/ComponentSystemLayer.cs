/*
 * Builds the system-layer component: it owns a SystemLayerCache, hands it to ComponentControl
 * through CompSystemLayerCache, and exposes a single SystemLayerElement. If a test marker file
 * exists at construction, it registers for BPI events. On a system-layer change it writes the ids
 * of the visible child components, each followed by '|', to the SystemLayerList config string.
 */
using System.IO;

// TV
using Tizen.TV.Service.CoBA.Common;

// Framework
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA.Core
{
  internal class ComponentSystemLayer : ComponentSystemLayerBase, OnBPIListener
  {
    private SystemLayerCache layerSystem = null!;
    private bool testMode = false;

    /// <summary> Reload SmartHub on new manifest. </summary>
    public override void ReloadSmartHub(bool force = false)
    {
      // Resets the cache that CompSystemLayerCache reads its ids from.
      layerSystem.Reset(true);
    }

    public ComponentSystemLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
    {
      layerSystem = new SystemLayerCache(this);
      m_control = new ComponentControl(this, new CompSystemLayerCache(layerSystem));

      Elements = new Element[]{
        new SystemLayerElement(this)
      };
      CurrentElement = Elements[0];

      testMode = CheckTestMode();
      if (testMode)
      {
        BPIFactory.GetInstance().RegisterEvent(this);
      }
    }

    ~ComponentSystemLayer()
    {
      // Unregisters only when the constructor registered, since both depend on the same testMode
      // value.
      if (testMode)
      {
        BPIFactory.GetInstance().UnregisterEvent(this);
      }
    }

    public static Component Alloc(Component parent, string instanceId)
    {
      return new ComponentSystemLayer(parent, instanceId);
    }


    public void OnBPIEvent(BPIEvent e)
    {
      switch (e)
      {
        case (BPIEvent.EVENT_SYSTEM_LAYER_CHANGED):
          UpdateSystemLayerInfo();
          break;
        default:
          break;
      }
    }
    private bool CheckTestMode()
    {
      FileInfo fi = new FileInfo("/home/owner/share/eden_auto_test");
      return fi.Exists;
    }

    private void UpdateSystemLayerInfo()
    {
      using (CheckTime ct = new CheckTime("UpdateSystemLayerInfo"))
      {
        string strLayerList = "";

        foreach (Component comp in m_control?.listComponent!)
        {
          if (comp.Visible)
          {
            // Example: visible ids A and C give 'A|C|', with a trailing separator.
            strLayerList += comp.ID + "|";
          }
        }

        FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.SystemLayerList, strLayerList);
      }
    }
  }
}
