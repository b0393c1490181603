/*
 * Builds a home-screen layer component that lists the layer's tiles and refreshes their lock state
 * when the rating setting changes. Run must come first: it creates a CompDHCategoryLayerList as
 * the child source and one CompDHCategoryLayerElement holding the layer's JSON from
 * PreviewManager. It wraps both in a ComponentControl, gets the lock timer, registers the rating
 * callback and then calls base.Run. Each rating change restarts the timer, and when it fires
 * OnTimer posts OnUpdateTiles through FSEventManager to update every listed child. OnExit
 * unregisters the callback, stops the timer, disposes the list and clears the element and control
 * references.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    // 오늘의 테마 레이어 컴포넌트
    // 테마 Data --> Tile 생성 --> 화살표 좌우 이동 등
    public class CompDHCategoryLayer : Component, ITimer
    {
        // for component mapping
        public static readonly string CLASS_ID = "d/dhcategory.layer";
        /// <summary>
        /// Delay in milliseconds (3000 = 3 s) between a rating change and the tile refresh; each
        /// change stops and restarts the timer, so the countdown starts again from the latest
        /// change.
        /// </summary>
        private static readonly uint LockUpdateTime = 3000;
        /// <summary>
        /// Kept in a field so that UnregisterRatingChanged receives the same delegate instance that
        /// RegisterRatingChanged was given.
        /// </summary>
        private RatingLockInfo.RatingSettingChanged delegatedRatingSettingChanged;
        private PreviewManager pm = PreviewManager.GetInstance();

        // LayerList
        CompDHCategoryLayerList LayerList = null;

        string countryCode = "";

        // Lock Update Timer
        private CSTimer lockUpdateTimer = null;

        public CompDHCategoryLayer(Component parent, String instanceId) : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.DebugC(instanceId);
        }

        ~CompDHCategoryLayer()
        {
            FSLogger.DebugC(InstanceID);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompDHCategoryLayer(parent, instanceId);
        }

        public override void Run(int syncCount = 0)
        {
            FSLogger.DebugC($"Run : {InstanceID} / {syncCount}");
                       
            // 현재 진행 정보 설정
            LayerList                  = new CompDHCategoryLayerList(this);
            LayerList.InstanceID       = InstanceID;
            Elements                   = new Element[] { new CompDHCategoryLayerElement(this, pm.DataWithPreloading(InstanceID)) };


            // Must be set before the UIJson assignment below, which dereferences CurrentElement.
            CurrentElement = Elements[0];


            // 컨트롤러 생성
            m_control = new ComponentControl(this, LayerList);

            // PreviewManger 에서 데이터 가져오기
            try
            {
                CurrentElement.UIJson = pm.Data(InstanceID);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            // Update Timer 얻기
            lockUpdateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(LockUpdateTime);

            // Update Timer Set Handler
            lockUpdateTimer.SetHandler(this);
            RegisterEvent();
            base.Run(syncCount);
        }

        public override void OnShow()
        {
            try
            {
                FSLogger.DebugC($"OnShow {ID}");
                base.OnShow();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        public override void OnHide()
        {
            FSLogger.DebugC($"OnHide {ID}");
            base.OnHide();
        }

        // 종료
        public override void OnExit()
        {
            base.OnExit();
            FSLogger.DebugC($"OnExit : {InstanceID}");
            // Stops the lock timer and drops the rating callback before the list is disposed, so
            // no refresh is started on a layer that is being torn down.
            UnregisterEvent();
            if (LayerList != null)
            {
                LayerList.Dispose();
            }
            Elements = null;
            CurrentElement = null;
            m_control = null;
        }

        /// <summary>
        /// Only posts OnUpdateTiles as an event, so the tile updates run from the FSEventManager
        /// queue and not inside the timer callback.
        /// </summary>
        public bool OnTimer()
        {
            FSEventManager.Send(OnUpdateTiles, new FSEventManager.Object(null));
            return false;
        }

        // Private Method
        private void RegisterEvent()
        {
            delegatedRatingSettingChanged = OnRatingSettingChanged;
            Singleton<RatingLockInfo>.GetInstance().RegisterRatingChanged(delegatedRatingSettingChanged);
        }

        private void UnregisterEvent()
        {
            // Timer Stop
            lockUpdateTimer?.Stop(true);
            lockUpdateTimer = null;
            Singleton<RatingLockInfo>.GetInstance().UnregisterRatingChanged(delegatedRatingSettingChanged);
            delegatedRatingSettingChanged = null;
        }

        // 레이팅 변경 처리
        public void OnRatingSettingChanged()
        {
            FSLogger.ErrorC($"{ID}");
            UpdateChildLock();
        }

        // 잠금 업데이트 시작
        private void UpdateChildLock()
        {
            try
            {
                // The timer is null after UnregisterEvent has cleared it, so a late rating change
                // creates a new timer here instead of failing.
                if(lockUpdateTimer == null)
                {
                    // Update Timer 얻기
                    lockUpdateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(LockUpdateTime);

                    // Update Timer Set Handler
                    lockUpdateTimer.SetHandler(this);
                }
                // Stopping before Start makes the 3-second countdown begin again from this change.
                lockUpdateTimer.Stop(true);
                lockUpdateTimer.Start();
            }
            catch (Exception e)
            {
                FSLogger.InfoC($"Fail to start lockUpdateTimer {e.Message}");
            }
        }

        // 리미트 업데이트
        private void OnUpdateTiles(FSEventManager.Object obj)
        {
            // A refresh posted just before OnExit can arrive after m_control has been cleared; it
            // is dropped here.
            if (m_control == null)
            {
                FSLogger.DebugC($"m_conitrol of {ID} is null");
                return;
            }
            // Each listed child first has its element's Update called, then UpdateItem, so the
            // item is rebuilt from the refreshed element data.
            foreach (Component lis in m_control.listComponent)
            {
                FSLogger.DebugC($"{lis.ID} update lock state");
                lis.CurrentElement.Update();
                lis.UpdateItem();
            }
        }
    }

    /// <summary>
    /// Element whose Update reloads its JSON from PreviewManager, using the parent's InstanceID as
    /// the key.
    /// </summary>
    internal class CompDHCategoryLayerElement : Element
    {
        public CompDHCategoryLayerElement(Entity parent, string json = null) : base(parent, json)
        {
        }

        public override void Update()
        {
            UIJson = PreviewManager.GetInstance().Data(Parent.InstanceID);
            FSLogger.DebugC($"UIJson: {UIJson}");
        }
    }
}
