/*
 * Binds list items to item components and releases them again, moves focus with arrow keys, and
 * reacts to item-added and reset notifications for a grouped list. Binding turns a uid into a
 * linear index and a group/item pair. It then takes the item's component or gets a new one of the
 * bridge's view type, binds the group title and divider, reports to the scrollable view through a
 * render event, lets the bridge fill the component and applies focus. Unbinding undoes this: the
 * bridge is told, and the component is hidden, removed and pushed to a recycler or destroyed.
 * Items sit in MAIN.NItems in linear order and carry uids from a static counter shared by all
 * lists.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW;
using System.ComponentModel;




namespace Tizen.TV.FLUX.Component.Extension
{
  public partial class NList : Component, IGraphicZoomGeometryUpdater
  {

    /// <summary>
    /// Handles one bind request from a MainEvent: uid, scale, divider and asyncBind flags are read
    /// from it, though only uid, divider and isLastBindRequest steer the work below.
    /// </summary>
    private void BindComponentUID(MainEvent ev)
    {
      if (null == ownBridge)
      {
        FluxExLogger.ErrorP("RECYCLER ownBridge is null return");
        return;
      }
      int uid = ev.uid;
      float scale = ev.scale;
      bool divider = ev.divider;
      bool asyncBind = ev.asyncBind;

      // A negative index means no item carries this uid, so the request is dropped.
      int linearIndex = this.FindIndexByUID(uid);
      if (0 > linearIndex)
      {
        FluxExLogger.ErrorP("BindComponentUID EXCEPTION !! >>>>>>>>>> I can't find uid(%d1)", uid);
        return;
      }
      else
      {
        if (false == ConvertMultigroupIndex(linearIndex, out int indexGroup, out int indexItem))
        {
          FluxExLogger.ErrorP("Failed to convert index gi:%d1 ii:%d2", indexGroup, indexItem);
          return;
        }

        NListItem item = MAIN.NItems.ElementAtOrDefault(linearIndex);
        // While the scrollable view is paused, an item never bound and without a component is not
        // bound now; the event is parked in pendingBindRequest under its uid instead.
        if (true == scrollableView.Pause && (false == item.completeBind) && item.comp == null)
        {
          FluxExLogger.InfoP("%s1 [BindComponent] paused. added to pending list!! Name %s2, UID:%d1, groupIndex:%d2, itemIndex:%d3", uid, indexGroup, indexItem, Name);
          pendingBindRequest.Add(ev.uid, ev);
          return;
        }

        string tempLog = "";
        FluxExLogger.InfoP("%s1 [%d1][%d2] [BindComponent] Name %s2, UID:%d3, groupIndex:%d4, itemIndex:%d5", this.ID, scrollableView.ID,
          uid, indexGroup, indexItem, tempLog, Name);

        Component component = item.comp;
        // An item that already owns a component reuses it; only a bare item asks the bridge for
        // its view type, stores it on the item for later unbinding, and fetches a component of
        // that type.
        if (null == component)
        {
          string type = ownBridge.GetItemViewType(indexGroup, indexItem);
          item.type = type;
          FluxExLogger.DebugP("%s1 [BindComponent] Type %s2, UID:%d1, groupIndex:%d2, itemIndex:%d3", uid, indexGroup, indexItem, tempLog, type);

          component = GetComponent(type);

          if(component == null)
          {
            throw new InvalidOperationException("component cannot be null");
          }
        }

        item.comp = component;
        // The group title is bound when the group has no entry yet or its entry has no title, so
        // the first bound item of a group brings the title in.
        if (!this.MAIN.GroupItems.TryGetValue(indexGroup, out NListGroupItem groupItem) || groupItem.groupTitle == null)
        {
          this.BindGroupTitle(indexGroup);
        }

        // A divider is bound only when the view has a non-zero group gap and the event asks for
        // one.
        if (0 != scrollableView.groupGapPixel && divider)
        {
          FluxExLogger.InfoP("BindGroupDivider ID:%d1 S.ID:%d2 Name:%s1, GroupIndex:(%d3)", this.ID, scrollableView.ID, indexGroup, Name);
          this.BindGroupDivider(uid, indexGroup, item);
        }

        if (ownBridge != null && ownBridge.ListInfo.UseLocalRecycler == false)
        {
          FluxExLogger.InfoP("%s1 SendEvent M2R COMPLETE_BIND_COMPONENT ################ ID:%d1 UID:%d2 linearIndex:%d3", tempLog, component.ID, uid, linearIndex);
        }

        // Tells the render side which component now stands at this linear index and uid.
        RenderEvent evR2M = new RenderEvent { requestType = RenderEvent.EType.COMPLETE_BIND_COMPONENT, linearIndex = linearIndex, uid = uid };
        evR2M.connectComponent.componentId = component.ID;
        scrollableView.PutRenderEvent(evR2M);

        FluxExLogger.DebugP("%s1 RealUpdate ################ 1 ID:%d1", component.ID, tempLog);

        if(ownBridge == null)
        {
          FluxExLogger.ErrorP("ownBridge is null");
          return;
        }

        // The bridge fills the component with the item's data; completeBind is set only after this
        // returns, so a failure here leaves the item marked unbound.
        ownBridge.OnBindItemComponent(component, indexGroup, indexItem);

        /*
         *  set flag completeBind after Bridge.OnBindItemView() is called
         */
        item.completeBind = true;

        /*
         *  call last item bind callback
         */
        if (null != LastItemBindRequestedCallback && ev.isLastBindRequest)
        {
          FluxExLogger.InfoP("[%d1] the last Bridge.OnBindItemView has been called. compID:{%d2}", this.ID, component.ID);
          LastItemBindRequestedCallback(this);
          // Clearing the callback makes it fire once, on the first bind request flagged as the
          // last.
          LastItemBindRequestedCallback = null;
        }

        FluxExLogger.DebugP("RealUpdate ################ 2");

        // Focus is set only if the item waits for focus and its index is the view's current focus
        // index; a focus-waiting item is raised on top, and every other bound component is lowered
        // below.
        scrollableView.Add(component);

        if (true == scrollableView.FlagFocus && true == item.needFocus)
        {
          if (true == item.comp.Focused)
          {
            FluxExLogger.ErrorP("[%d1] Component.Focused is true but trying SetFocus", item.comp.ID);
          }
          else
          {
            if (linearIndex == scrollableView.CurrentFocusIndex)
            {
              FluxExLogger.DebugP("[SETFOCUS] SetFocus is called Comp ID [%d1]", item.comp.ID);
              item.comp.SetFocus();
              this.UpdateGraphicZoomGeometryInfo(linearIndex, false, true);
            }
          }
          item.comp.RaiseToTop();
          item.needFocus = false;
        }
        else
        {
          item.comp.LowerToBottom();
        }

        component.Show();

        int curFocusIndex = scrollableView.CurrentFocusIndex;
        FluxExLogger.DebugP("%s1 >>>>>>>> BINDED !!%d1/%d2 needToMoveInFocus:%d3", tempLog, indexGroup, indexItem, needToMoveInFocus ? 1 : 0);

        // When a move into focus is pending and this item is the focused one, focus is updated
        // again now that its component exists.
        if (curFocusIndex == linearIndex && needToMoveInFocus == true)
        {
          UpdateFocus(curFocusIndex, false, true);
        }
        FluxExLogger.DebugP("PAIR BindComponemt %s1-%d1 UID:%d2, ComponentID:%d3 NAME:%s2", Name, linearIndex, uid, item.comp.ID, component.Name);

      }
    }


    /// <summary>
    /// Releases the component of the item with this uid; isRemove tells a removal of the item apart
    /// from a plain recycle and picks the recycler.
    /// </summary>
    private void UnbindComponentUID(int uid, bool isRemove = true)
    {
      if (null == ownBridge)
      {
        FluxExLogger.ErrorP("ownBridge is null. return");
        return;
      }

      FluxExLogger.DebugP("uid:%d1 isRemove:%d2", uid, isRemove ? 1 : 0);
      int linearIndex = this.FindIndexByUID(uid);

      // Both bounds are checked, so a stale uid or shrunk list ends the call before any element
      // access.
      if (linearIndex < 0 || linearIndex >= MAIN.NItems.Count)
      {
        FluxExLogger.ErrorP("MODIFY can't find uid:(%d1)", uid);
        return;
      }

      var item = MAIN.NItems.ElementAtOrDefault(linearIndex);
      if (item == null)
      {
        FluxExLogger.ErrorP("NListItem at (%d1) is null", linearIndex);
        return;
      }
      Component component = item.comp;
      ConvertMultigroupIndex(linearIndex, out int indexGroup, out int indexItem);

      if (false == ownBridge.ListInfo.UseLocalRecycler)
      {
        FluxExLogger.InfoP("[UnBindComponent] Name %s1, UID:%d1, groupIndex:%d2, itemIndex:%d3", uid, indexGroup, indexItem, this.Name);
      }

      if (null == component)
      {
        return;
      }

      FluxExLogger.DebugP("PAIR UnbindComponemt %s1-%d1 UID:%d2, ComponentID:%d3  isRemove:%d4 NAME:%s2", Name, linearIndex, uid, item.comp.ID, isRemove ? 1 : 0, component.Name);
      // The item loses its component first; group bookkeeping and recycling below work on the
      // local reference.
      item.comp = null;

      /*
      * Manage GroupTitle and GroupDivider
      */
      if ( true == isRemove
           && GroupItemCount[indexGroup] <= 1)
      {
        this.UnbindGroupTitle(indexGroup,true);
        if (this.GroupItemCount.ContainsKey(indexGroup + 1) == false ||
            this.GroupItemCount[indexGroup + 1] < 1)
        {
          this.UnbindGroupDivider(indexGroup - 1);
        }
      }

      FluxExLogger.DebugP("Group/Item Index:%d1/%d2", indexGroup, indexItem);
      var type = item.type;
      ownBridge.OnUnBindComponent(type, component);
      item.completeBind = false;
      // Scale is reset to 1,1,1 so a reused component does not keep the zoom it had here.
      component.Scale = new Vector3(1f, 1f, 1f);

      // Removed items feed the shared Recycler when it is enabled; otherwise the local recycler
      // takes the component, and if LocalPush refuses it, the bridge destroys it.
      if (true == isRemove && GlobalRecyclerEnabled)
      {
        component.Hide();
        scrollableView.Remove(component);
        Recycler.Instance.Push(type, component);
        FluxExLogger.DebugP("Recycler.Push:%d1", localRecycler.Count(type));
      }
      else
      {
        component.Hide();
        scrollableView.Remove(component);
        if (false == localRecycler.LocalPush(type, component))
        {
          ownBridge.OnDestroyItemComponent(component);
        }
        FluxExLogger.DebugP("localRecycler.Push:%s1, %d1", localRecycler.Count(type), type);
      }
    }


    /// <summary>
    /// Bind a divider in list
    /// </summary>
    private void BindGroupDivider(int uid, int groupIndex, NListItem item)
    {
      // One divider per group: an invalid index or a null item ends the call, and a group that
      // already has a divider is skipped below.
      if (item == null || groupIndex < 0)
        return;

      /* get item in group list */
      NListGroupItem groupItem = GetGroupItem(groupIndex);

      if (groupItem.divider != null)
      {
        FluxExLogger.WarnP("[%s1][%d1][%d2] [BindGroupDivider] SKIP!! divider is already binded. UID:%d3, groupIndex:%d4", ID, scrollableView.ID, uid, groupIndex, Name);
        return;
      }

      Dictionary<string, object> mProperty = new Dictionary<string, object>();
      /*
       * get divider height value
       */
      ownBridge.GetGroupDividerProperty(groupIndex, mProperty);

      /* set default value */
      int dividerHeight = 26;
      /* if there are parameters from outside load it */
      if (mProperty.TryGetValue("UnitSizeHeight", out object getValue))
      {
        dividerHeight = (int)getValue;
      }

      /* create divider instance */
      Divider divider = new Divider("DividerV")
      {
        /* apply divider width in xml file and apply height outside of xml */
        UnitSizeWidth = scrollableView.dividerWidthUnitOriginal,
        UnitSizeHeight = dividerHeight
      };



      /* if there are parameters from outside load it */
      if (mProperty.TryGetValue("MainColorChip", out object getMainColorChip))
      {
        divider.MainColorChip = getMainColorChip as string;
      }

      /* if there are parameters from outside load it */
      if (mProperty.TryGetValue("SubColorChip", out object getSubColorChip))
      {
        divider.SubColorChip = getSubColorChip as string;
      }

      /* if there are parameters from outside load it */
      if (mProperty.TryGetValue("UnitPadding", out object getPadding))
      {
        Extents extents = getPadding as Extents;
        if (extents != null)
        {
          /* it should have divider width on device */
          extents.Start = 0;
          extents.End = 0;
          divider.UnitPadding = extents;
        }
      }

      /* add divider instance to list */
      scrollableView.Add(divider);
      // Layout runs before width and height are copied into the render event below.
      divider.UpdateLayout();

      /* save component to group storage */
      groupItem.divider = divider;

      // The render side learns the divider's component ID, group and size, tied to the uid that
      // triggered it.
      RenderEvent evR2M = new RenderEvent { requestType = RenderEvent.EType.COMPLETE_BIND_GROUPDIVIDER, uid = uid };
      evR2M.indexGroup = groupIndex;
      evR2M.groupDivider.componentId = divider.ID;
      evR2M.groupDivider.width = divider.UnitSizeWidth;
      evR2M.groupDivider.height = divider.UnitSizeHeight;
      scrollableView.PutRenderEvent(evR2M);

    }

    // The OK key is the focused item's click (OnKey below), not an Execute of the list, whose Execute is a touch's.
    internal override bool OnKeyEvent(object sender, View.KeyEventArgs e) => false;

    /// <summary>
    /// Only key-down events are handled here. Left and Right return the direction result. Return
    /// and KP_Enter click the focused index and, like every other key and every key-up, still go on
    /// to base.OnKey.
    /// </summary>
    public override bool OnKey(Key key)
    {
      String KeyPressedName = key.KeyPressedName;
      if (key.State == Key.StateType.Down)
      {
        FluxExLogger.InfoP("ItemKeyEvent : %s1", KeyPressedName);

        if (KeyPressedName == "Right" || KeyPressedName == "Left")
        {
          return this.ProcessDirectionKey(KeyPressedName);
        }
        else if (KeyPressedName == "Return" || KeyPressedName == "KP_Enter")
        {
          FluxExLogger.DebugP("[RTLIST] KEY INPUTTED %s1", KeyPressedName);
          DispatchItemClicked("Click", scrollableView.CurrentFocusIndex);
        }
        else
        {
          FluxExLogger.DebugP("[RTLIST] KEY INPUTTED %s1", KeyPressedName);
        }
      }
      FluxExLogger.InfoP("[RTLIST] Return false %s1", KeyPressedName);
      return base.OnKey(key);
    }

    private bool ProcessDirectionKey(string keyPressedName)
    {

      // In right-to-left layout Left and Right are swapped, so the key still moves in its visual
      // direction.
      if (this.scrollableView.UIDirection == UIDirection.RTL)
      {
        if (keyPressedName == "Right")
        {
          keyPressedName = "Left";
        }
        else if (keyPressedName == "Left")
        {
          keyPressedName = "Right";
        }
      }

      // Returning false reports the key unhandled on an empty list, on Left at index 0 and on
      // Right at the last index; focus does not wrap.
      if (!(this.totalItemCount > 0)
          || (keyPressedName == "Left" && this.scrollableView.CurrentFocusIndex == 0)
          || (keyPressedName == "Right" && this.scrollableView.CurrentFocusIndex >= this.totalItemCount - 1))
      {
        return false;
      }

      int newFocusIndex = this.scrollableView.CurrentFocusIndex;
      newFocusIndex += keyPressedName == "Right" ? 1 : -1;
      // Because the edges are rejected above, the index stays in range: with 5 items, Left from 2
      // gives (1 + 5) % 5 = 1.
      newFocusIndex = (newFocusIndex + totalItemCount) % totalItemCount;

      // In edit mode a target outside editModeRangeStart..editModeRangeEnd is consumed without
      // moving; otherwise the arrows are updated and the bridge gets "MOVE" with the new group
      // index, the current item index and the new item index, and false is returned.
      if (this.editModeEnabled)
      {
        /*
         * Check Boundary
         */
        if (newFocusIndex < editModeRangeStart || newFocusIndex > editModeRangeEnd)
        {
          return true;
        }
        this.EditModeArrowController.UpdateVisiblity(newFocusIndex);

        ConvertMultigroupIndex(newFocusIndex, out int newFocusIndexGroup, out int newFocusIndexItem);
        ConvertMultigroupIndex(this.scrollableView.CurrentFocusIndex, out int curFocusIndexGroup, out int curFocusIndexItem);

        this.ownBridge.TC_API("MOVE", new int[] { newFocusIndexGroup, curFocusIndexItem, newFocusIndexItem });

      }
      else
      {
        /* move item focus */
        GetFocusedItemIndex(out int indexGroup, out int indexItem);
        FluxExLogger.InfoP("[NList] currentFocusIndex [%d1] , groupIndex [%d2] itemIndex[%d3]",this.scrollableView.CurrentFocusIndex, indexGroup, indexItem);
        // Outside edit mode focus simply moves to the new index and the key counts as handled.
        this.UpdateFocus(newFocusIndex, false);

        return true;
      }
      return false;
    }

    /// <summary>
    /// Returns the static counter after raising it, so each call yields one more than the last,
    /// across all NList instances.
    /// </summary>
    public static int GetUID()
    {
      return ++NList.g_uid;
    }

    /// <summary>
    /// Adds one item at a group/item position, gives it a fresh uid, and announces it to the render
    /// side.
    /// </summary>
    private void NotifiedAddData(int groupIndex, int itemIndex)
    {
      NListItem item = new NListItem()
      {
        uid = NList.GetUID()
      };

      // The group count is raised before conversion, so the linear index already accounts for the
      // new item.
      UpdateItemsCount(groupIndex, 1);

      if (!ConvertLinearIndex(out int linearIndex, groupIndex, itemIndex))
      {
        FluxExLogger.ErrorP("Exception !! Index invalid groupIndex:[%d1] , itemIndex:[%d2]", groupIndex, itemIndex);
        return;
      }
      this.MAIN.NItems.Insert(linearIndex, item);
      FluxExLogger.InfoP("[%d1] is called. group index %d2-%d3, linearIndex:%d4", this.ID, groupIndex, itemIndex, linearIndex);

      RenderEvent evR2M = new RenderEvent { requestType = RenderEvent.EType.INSERT };
      evR2M.indexGroup = groupIndex;
      evR2M.indexItem = itemIndex;
      evR2M.linearIndex = linearIndex;
      // g_uid still holds the value GetUID just gave the new item.
      evR2M.uid = g_uid;
      scrollableView.PutRenderEvent(evR2M);

      this.UpdateRendering(3000);

    }

    /// <summary>
    /// Rebuilds after a data reset: list info is restored once when flagged, items are rebound, and
    /// focus is clamped to the new size.
    /// </summary>
    private void NotifiedResetData()
    {
      FluxExLogger.InfoP("[%d1] is called. total:[%d2], CurrentFocusIndex:[%d3]", this.ID, this.totalItemCount, this.scrollableView.CurrentFocusIndex);
      if (ownBridge != null && ownBridge.ListInfo != null && ownBridge.ListInfo.NeedUpdate == true)
      {
        RestoreListInfo(ownBridge);
        ownBridge.ListInfo.NeedUpdate = false;
      }

      this.RebindItems();

      if (totalItemCount > 0)
      {
        int index = scrollableView.CurrentFocusIndex;
        // A focus index past the end is pulled back to the last item: with 3 items and focus at 5,
        // focus goes to 2.
        if (index >= totalItemCount)
        {
          index = totalItemCount - 1;
        }
        UpdateFocus(index, false, true);
      }
    }
  }
}
