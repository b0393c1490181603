/*
 * Shows the sleep timer tile. It reads the timer's minutes from FSConfigAdapter and maps them to a
 * step of a fixed table, and each select writes the next step's minutes back. It listens for
 * changes to that config key: it registers in Run, or on first show when started from cache, and
 * unregisters in OnExit. Each change rebuilds the element, whose look comes from
 * ResourceSleepTimer using the step and a dim flag.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// The sleep timer tile: each select moves the timer to the next step (off, 30, 60, 120, 180 minutes, off),
    /// kept in the config key SleepTimerSaveTime (minutes, 0 off). Its class id is this build's (no file gives it).
    /// </summary>
    public sealed class CompSettingSleepTimer : CompSettingAcceleratorBase, IConfigIntListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.sleeptimer";

        /// <summary>
        /// The order is the cycle order: a select moves one entry on and wraps from the last entry
        /// to the first.
        /// </summary>
        private static readonly List<KeyValuePair<int, ResourceSleepTimer.UIType>> steps = new List<KeyValuePair<int, ResourceSleepTimer.UIType>>()
        {
            new KeyValuePair<int, ResourceSleepTimer.UIType>(0, ResourceSleepTimer.UIType.TimerOff),
            new KeyValuePair<int, ResourceSleepTimer.UIType>(30, ResourceSleepTimer.UIType.Timer30),
            new KeyValuePair<int, ResourceSleepTimer.UIType>(60, ResourceSleepTimer.UIType.Timer60),
            new KeyValuePair<int, ResourceSleepTimer.UIType>(120, ResourceSleepTimer.UIType.Timer120),
            new KeyValuePair<int, ResourceSleepTimer.UIType>(180, ResourceSleepTimer.UIType.Timer180),
        };

        public CompSettingSleepTimer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            if (!useCache)
            {
                Elements = new Element[] { new SleepTimerElement(this) };
                CurrentElement = Elements[0];
            }
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingSleepTimer(parent, instanceId);
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // With the cache in use, the listener is registered in UpdateByOnShow instead, so
            // either way it is registered once.
            if (!useCache)
            {
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.SleepTimerSaveTime, this);
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.SleepTimerSaveTime, this);
        }

        public override string VoiceSelectCommandSid()
        {
            return "SID_SLEEP_TIMER";
        }

        /// <summary>The step the timer is at (off for a time that is not a step).</summary>
        internal static ResourceSleepTimer.UIType CurrentTimer()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SleepTimerSaveTime, out int minutes);
            foreach (var step in steps)
            {
                // Only exact matches count, so a stored 45 maps to TimerOff.
                if (step.Key == minutes)
                {
                    return step.Value;
                }
            }
            return ResourceSleepTimer.UIType.TimerOff;
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            // While the setting is disabled, a select only shows a message and the timer is not
            // changed.
            if (!settingEnable)
            {
                CompSettingCommon.ShowDisableMessage();
                return;
            }
            ResourceSleepTimer.UIType current = CurrentTimer();
            int index = steps.FindIndex(p => p.Value == current);
            // The index is never -1, since CurrentTimer returns a table value. At Timer60 (index
            // 2) the next value is 120. At Timer180 (index 4), (4 + 1) % 5 = 0 gives 0, which is
            // off. A stored 45 reads as off and so moves to 30.
            int next = steps[(index + 1) % steps.Count].Key;
            FSLogger.DebugC("SleepTimer: %d1", next);
            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.SleepTimerSaveTime, next);
            UpdateElements();
            UpdateItem();
            KPIManager.SendSelect(this);
        }

        /// <summary>
        /// The key is not checked, since this tile registers only for SleepTimerSaveTime.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            UpdateElements();
            UpdateItem();
        }

        public override string AcceleratorInfo()
        {
            // Gives the step's enum name after ST_, for example ST_Timer30.
            return "ST_" + CurrentTimer();
        }

        public override void UpdateByOnShow()
        {
            if (useCache)
            {
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.SleepTimerSaveTime, this);
                Elements = new Element[] { new SleepTimerElement(this) };
                CurrentElement = Elements[0];
                UpdateElements();
                UpdateItem();
            }
            useCache = false;
            base.UpdateByOnShow();
        }
    }

    internal sealed class SleepTimerElement : SettingAcceleratorElementBase
    {
        /// <summary>
        /// Set by UpdateEnable and read on the next Update; changing it does not redraw the tile by
        /// itself.
        /// </summary>
        private bool flagDim = false;

        public SleepTimerElement(Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            UIJson = ResourceSleepTimer.Data(CompSettingSleepTimer.CurrentTimer(), flagDim);
            base.Update();
        }

        public override void UpdateEnable(bool enable)
        {
            flagDim = !enable;
        }
    }
}
