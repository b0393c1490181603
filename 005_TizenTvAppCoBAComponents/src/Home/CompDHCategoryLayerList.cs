/*
 * Supplies the tile IDs for the category layer and keeps them current as tiles enter or leave
 * their display windows. GetItems reads the layer's child IDs from PreviewManager and classifies
 * each one with CheckExpire against the current UTC time. It returns component IDs only for tiles
 * that are valid now or valid always. If any tile has a display window, it posts an event that
 * restarts a one-minute timer. OnTimer calls ReloadChild on the parent and then posts UpdateAll
 * for each child. Dispose stops that timer and is called by the layer on exit.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    // 오늘의 테마 레이어 리스트
    internal class CompDHCategoryLayerList : ComponentCache, ITimer
    {
        // private field
        private static readonly uint UPDATE_INTERVAL = 1 * 60 * 1000;

        // 만료 확인 상태 관련
        private enum ExpireTime : int
        {
            None = 0,           // 항상 None 값을 리턴 (잘못된 데이터)
            NotNow = 1,         // 데이터는 유효하나 현재는 비활성 상태
            Now = 2,            // 현재 시점 유효한 데이터
            Always = 3          // 항상 유효한 데이터 (파라미터 값이 없거나 0인 경우)
        }

        // public field
        public string InstanceID { get; set; }

        // private field
        private Component parent = null;
        /// <summary>
        /// A separate PreviewManager instance, unlike the layer, which uses GetInstance.
        /// </summary>
        private PreviewManager pm = new PreviewManager();
        private CSTimer updateTimer = null;

        public CompDHCategoryLayerList(Component parent)
        {
            this.parent = parent;
        }

        ~CompDHCategoryLayerList()
        {
            FSLogger.DebugC($"CompDHCategoryLayerList Destructor {InstanceID}");
        }

        public void Dispose()
        {
            // stop update timer
            if (updateTimer != null)
            {
                updateTimer.Stop(force: true);
                updateTimer = null;
            }
        }
        
        // 만료시간 검사
        private ExpireTime CheckExpire(string tile, ulong currentTime)
        {
            // Starts as None, so an exception anywhere below, such as a non-numeric display time,
            // makes the method return None.
            var condition = ExpireTime.None;
            try
            {
                string data = null;
                // Reads the data up to 5 times and sleeps 10 ms after each of the first 4
                // failures; the 5th failure breaks without sleeping, so the wait is at most 40 ms.
                int retry = 5;
                while (retry > 0)
                {
                    data = pm.Data(tile);
                    if (string.IsNullOrEmpty(data) || !data.StartsWith("{"))
                    {
                        if (data?.StartsWith("{") == false)
                        {
                            FSLogger.ErrorC($"[{tile}] data is not json");
                        }
                        if (retry == 1)
                        {
                            FSLogger.ErrorC($"PreviewManager Data for {tile} is null");
                            break;
                        }
                        global::System.Threading.Thread.Sleep(10);
                    }
                    else
                    {
                        break;
                    }
                    retry--;
                }

                // Only empty data stops here; data that is non-empty but does not start with "{"
                // goes on to the deserializer.
                if (string.IsNullOrEmpty(data))
                {
                    FSLogger.ErrorC($"{tile} has no data");
                    return ExpireTime.None;
                }

                DHPreviewData tileData = DHPreviewData.Deserializer<DHPreviewData>(data);
                if (tileData == null)
                {
                    FSLogger.ErrorC($"{tile} fail to deserialize");
                    return ExpireTime.None;
                }

                // A tile whose extension is missing or whose is_progress is anything other than
                // "1" has no display window and counts as Always.
                if (tileData.extension?.is_progress != "1")
                {
                    return ExpireTime.Always;
                }

                string displayFrom = tileData.extension?.display_from;
                string displayUntil = tileData.extension?.display_until;
                ulong utcDisplayFrom = 0;
                ulong utcDisplayUntil = 0;
                // Times are parsed only when both are present; otherwise both stay 0, and the zero
                // end time leads to Always below.
                if (!string.IsNullOrEmpty(displayFrom) && !string.IsNullOrEmpty(displayUntil))
                {
                    utcDisplayFrom = UInt64.Parse(displayFrom, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                    utcDisplayUntil = UInt64.Parse(displayUntil, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                }
                FSLogger.DebugC($"[displayFrom] {utcDisplayFrom.ToString()}");
                FSLogger.DebugC($"[utcCurrent] {currentTime.ToString()}");
                FSLogger.DebugC($"[displayUtil] {utcDisplayUntil.ToString()}");
                // The bounds are exclusive: with from = 100 and until = 200, a current time of 150
                // gives Now, while 100 or 200 gives NotNow. An until of 0 can never be exceeded by
                // the current time, so it falls through to Always.
                if ((utcDisplayFrom < currentTime) && (currentTime < utcDisplayUntil))
                {
                    condition = ExpireTime.Now;
                }
                else if (utcDisplayUntil == 0)
                {
                    condition = ExpireTime.Always;
                }
                else
                {
                    condition = ExpireTime.NotNow;
                }

                FSLogger.DebugC($"{FSLogger.GetEnumName(condition)}, CompDHCategoryTile ID: {tile} ({tileData.title})");

            }
            catch (global::System.Exception e)
            {
                FSLogger.Exception(e);
            }
            return condition;

        }

        // Override
        public override bool GetItems(out string[] items)
        {
            FSLogger.DebugC($"parent:{parent?.Parent?.InstanceID}, InstanceID:{InstanceID}");
            List<string> itemList = new List<string>();

            // Get item list
            var childIds = pm.Childs(InstanceID);
            // Nothing cell about this (close this)
            if (childIds == null)
            {
                FSLogger.DebugC($"item null"); 
                // A null child list closes the layer by returning false; an empty array still
                // returns true with no items.
                items = null;
                return false;
            }
            FSLogger.DebugC($"CompDHCategoryLayerList CompList Count: {childIds.Length}");

            // Pass the dead tile
            ulong currentTime = (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            bool hasTime = false;
            for (int i = 0; i < childIds.Length; i++)
            {
                switch (CheckExpire(childIds[i], currentTime))
                {
                    case ExpireTime.None:
                        // Not append beacuse it's not of DHPreviewData.
                        break;
                    // NotNow tiles are left out of the list for now but still need the timer, so
                    // the list is checked again when their window may open.
                    case ExpireTime.NotNow:
                        // WaitingTime cell 정보 취득 필요.
                        hasTime = true;
                        break;
                    // Now tiles are shown but also set the timer, so they are removed once their
                    // window ends.
                    case ExpireTime.Now:
                        // Nothing cell 정보 취득.
                        hasTime = true;
                        itemList.Add(Component.ComponentID(CompDHCategoryTile.CLASS_ID, childIds[i]));
                        break;
                    case ExpireTime.Always:
                        // Nothing always is true.
                        itemList.Add(Component.ComponentID(CompDHCategoryTile.CLASS_ID, childIds[i]));
                        break;
                }
            }
            FSLogger.DebugC($"[hasTime] : {(hasTime ? "T" : "F")}");

            if (hasTime)
            {
                // The timer is created and restarted from an FSEventManager event, not inside
                // GetItems.
                FSEventManager.Send(o =>
                {
                    // start update timer
                    if (updateTimer == null)
                    {
                        updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(UPDATE_INTERVAL);
                        updateTimer.SetHandler(this);
                    }
                    // Stopping before Start restarts the one-minute countdown from this GetItems
                    // call.
                    updateTimer.Stop(force: true);
                    updateTimer.Start();
                });
            }

            FSLogger.DebugC($"[{InstanceID}] => cur tiles: {itemList.Count}, all tiles: {childIds.Length}");
            items = itemList.ToArray();
            return true;
        }

        public bool OnTimer()
        {
            using (new CheckTime($"OnTimer::UpdateChild {parent.ID}"))
            {
                // Reloads the parent's tile list before the children are updated.
                parent.ReloadChild();      // 타일 리스트 갱신
                if (parent.m_control != null)
                {
                    // 추가된 항목이 있으면 fcTile에 Child 가이드라인(타일) 쿼리 수행
                    // LockState 정보 update 수행
                    var iter = parent.ChildAll();
                    foreach (Component child in iter)
                    {
                        // Each child's UpdateAll is posted as its own event, so the updates run
                        // later from the queue, one per child.
                        FSEventManager.Send(o =>
                        {
                            child?.UpdateAll();
                        });
                    }
                }
            }
            return false;
        }

    }
}
