/*
 * Shows a two-option Off/On settings entry for energy saving and keeps it in step with the Avoc
 * service, which is read and written with the motion save type. The constructor builds the
 * elements and selects the current one unless the cache is in use; in that case UpdateByOnShow
 * builds them later and registers handlers without forcing an enable refresh. Run and OnExit pair
 * handler registration with removal, so picture mode changes re-read the value and enable-checker
 * callbacks refresh the dimmed state. Selecting the entry steps to the next option, but with the
 * energy regulation flag set, a move to Off first needs confirmation in a message box whose
 * buttons finish or redirect the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ElementEnergySaving = Tizen.TV.Service.CoBA.BPI.Element;

using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.BPI.MessageBox;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.System.Avoc;
using Component = Tizen.TV.Service.CoBA.Core.Component;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingEnergySavingSolution : CompSettingAcceleratorBase, IEnableListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.energysavingsolution";

        /// <summary>
        /// Values are cast directly to LibavocEnum.AvocEnergySaving when writing, so Off writes 0
        /// and On writes 3; on reading, any Avoc value other than off maps back to On.
        /// </summary>
        public enum EnergySavingSolution
        {
            Off = 0,
            On = 3
        }
        /// <summary>
        /// Shared position in Elements and savingSolutionData; the toggle sets it, and the message
        /// box button handlers continue from it after the box is shown.
        /// </summary>
        private int currentIndex = 0;
        /// <summary>
        /// Maps element position to setting value: key 0 is Off and key 1 is On, matching the order
        /// of Elements.
        /// </summary>
        private Dictionary<int, EnergySavingSolution> savingSolutionData = new Dictionary<int, EnergySavingSolution>();

        public CompSettingEnergySavingSolution(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            // With the cache in use, building and selecting the elements waits until
            // UpdateByOnShow.
            if (!useCache)
            {
                GenerateElements();
                UpdateCurrentElement();
            }
        }

        private void GenerateElements()
        {
            // Clearing comes first because UpdateByOnShow can call this again, and Dictionary.Add
            // throws on a duplicate key.
            savingSolutionData.Clear();
            savingSolutionData.Add(0, EnergySavingSolution.Off);
            savingSolutionData.Add(1, EnergySavingSolution.On);
            Elements = new ElementEnergySaving[]
            {
                // 0
                new EnergySavingSolutionElement(this, ResourceEnergySavingSolution.UIType.OFF, settingEnable),
                // 1
                new EnergySavingSolutionElement(this, ResourceEnergySavingSolution.UIType.ON, settingEnable),
            };
            // Starts at Off; UpdateCurrentElement replaces this with the element that matches the
            // value read from Avoc.
            CurrentElement = Elements[0];
        }

        private void UpdateCurrentElement()
        {
            // While the quick setting is not shown, the selection stays as it is and UpdateEnable
            // is skipped too.
            if (!CompSettingCommon.QuickSettingShowState())
            {
                return;
            }
            EnergySavingSolution energySavingSolution = CurrentEnergySavingSolution();
            // Reverse lookup from value to index; with no match, FirstOrDefault yields a default
            // pair whose key is 0, i.e. Off. Example: Avoc reports on, On matches key 1, and
            // Elements[1] becomes current.
            currentIndex = savingSolutionData.Where(obj => obj.Value == energySavingSolution).FirstOrDefault().Key;
            FSLogger.DebugC("currentIndex : %d1", currentIndex);
            CurrentElement = Elements[currentIndex];
            UpdateEnable();
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // Handlers are registered here only when the constructor built the elements; otherwise
            // UpdateByOnShow registers them.
            if (!useCache)
            {
                RegisterUpdateHandler();
            }
        }

        public override void OnExit()
        {
            base.OnExit();

            // Mirrors Run: while the cache is still in use nothing was registered, so there is
            // nothing to remove.
            if (!useCache)
            {
                UnregisterUpdateHandler();
            }
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingEnergySavingSolution(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_SID_OOBE_CCNOV_ENERGY_SAVING_SOLUTION";
        }
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            // When the menu is disabled, the disable message is shown instead and the value stays
            // unchanged.
            if (EnergySavingSolutionCommon.ShowDisableInfomation())
            {
                return;
            }

            // A selection that arrives before UpdateByOnShow has built the elements is ignored.
            if (useCache)
            {
                return;
            }

            ToggleEnergySavingSolution();
            KPIManager.SendSelect(this);
        }

        // Accelerator info
        public override string AcceleratorInfo()
        {
            // CurrentEnergySavingSolution only returns Off or On, so the default branch and the
            // "n" result are not reached through it.
            EnergySavingSolution t = CurrentEnergySavingSolution();
            switch (t)
            {
                case EnergySavingSolution.Off:
                    return "ES_Off";
                case EnergySavingSolution.On:
                    return "ES_On";
                default:
                    FSLogger.ErrorC("Wrong Type: %s1", FSLogger.GetEnumName(t));
                    break;
            }
            return "n";
        }

        /// <summary>
        /// UpdateByOnShow passes false and calls UpdateCurrentElement next, which runs UpdateEnable
        /// only while the quick setting is shown.
        /// </summary>
        private void RegisterUpdateHandler(bool force = true)
        {
            FSLogger.DebugC("RegisterUpdateHandler");

            Avocd.PictureModeChanged += OnAvocPictureModeChanged;
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.ENERGY_SAVING_SOLUTION, this);

            if (force)
            {
                UpdateEnable();
            }
        }

        private void UnregisterUpdateHandler()
        {
            FSLogger.DebugC("UnregisterUpdateHandler");

            // Removes the same handler and listener added in RegisterUpdateHandler, so no picture
            // mode or enable events reach this component after exit.
            Avocd.PictureModeChanged -= OnAvocPictureModeChanged;
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.ENERGY_SAVING_SOLUTION, this);
        }

        private void OnAvocPictureModeChanged(object? sender, AvocPictureModeChangedEventArgs e)
        {
            FSLogger.DebugC("CompSettingEnergySavingSolution OnAvocPictureModeChanged");
            // Re-reads the Avoc value on every picture mode change and selects the matching
            // element.
            UpdateCurrentElement();
        }

        private EnergySavingSolution CurrentEnergySavingSolution()
        {
            using (new CheckDeadlock("CurrentEnergySavingSolution"))
            {
                try
                {
                    LibavocEnum.AvocEnergySaving energySaving = LibavocEnum.AvocEnergySaving.AVOC_ENERGY_SAVING_OFF;
                    // Reads the motion save type; any result other than AVOC_ENERGY_SAVING_OFF
                    // counts as On.
                    LibavocEnum.AvocError ret = Avocd.AvocGetEnergySaving(out energySaving, LibavocEnum.AvocSaveTypee.AVOC_SAVETYPE_MOTION);
                    if (ret == LibavocEnum.AvocError.AVOC_ERROR_NONE)
                    {
                        FSLogger.DebugC("AvocGetEnergySaving: %s1", FSLogger.GetEnumName(energySaving));
                        if(energySaving == LibavocEnum.AvocEnergySaving.AVOC_ENERGY_SAVING_OFF) return EnergySavingSolution.Off;
                        return EnergySavingSolution.On;
                    }
                    else
                    {
                        FSLogger.ErrorC("AvocGetEnergySaving is failed");
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
            // A failed call or a caught exception both fall through to Off.
            return EnergySavingSolution.Off;
        }

        private void SetEnergySavingSolution(EnergySavingSolution energySavingSolution)
        {
            FSLogger.DebugC("Set energySavingSolution: %s1", FSLogger.GetEnumName(energySavingSolution));
            using (new CheckDeadlock("ToggleEnergySavingSolution AvocSetEnergySavingSolution"))
            {
                try
                {
                    // Failures are only logged; the caller has already switched the element, so
                    // the UI is not rolled back.
                    LibavocEnum.AvocError ret = Avocd.AvocSetEnergySaving((LibavocEnum.AvocEnergySaving)energySavingSolution, LibavocEnum.AvocSaveTypee.AVOC_SAVETYPE_MOTION);
                    if (ret != LibavocEnum.AvocError.AVOC_ERROR_NONE)
                    {
                        FSLogger.ErrorC("AvocSetEnergySaving is failed");
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        private void ToggleEnergySavingSolution()
        {
            // Starts from the live Avoc value rather than the stored currentIndex.
            EnergySavingSolution energySavingSolution = CurrentEnergySavingSolution();
            currentIndex = savingSolutionData.Where(obj => obj.Value == energySavingSolution).FirstOrDefault().Key;
            // Steps to the next option modulo the two entries: Off (0) becomes On (1), and On (1)
            // wraps to Off (0).
            currentIndex = (currentIndex + 1) % savingSolutionData.Count;
            // When the check opens a message box, currentIndex already holds the target, and the
            // button handlers carry the change on from there.
            if (EnergyRegulationCheck(currentIndex))
            {
                return;
            }
            // The UI is updated before the value is written to Avoc.
            CurrentElement = Elements[currentIndex];
            UpdateItem();
            SetEnergySavingSolution(savingSolutionData[currentIndex]);
        }
        private bool EnergyRegulationCheck(int index)
        {
            // Without the regulation flag, every target passes with no prompt.
            if (!CompSettingCommon.FlagEnergyRegulation)
            {
                return false;
            }
            FSLogger.DebugC("EnergyRegulationCheck: %d1, picture Mode: %s1", currentIndex, FSLogger.GetEnumName(savingSolutionData[index]));
            // Only a move to Off asks for confirmation; On returns false and goes ahead.
            switch (savingSolutionData[index])
            {
                case EnergySavingSolution.Off:
                    ShowEnergyRegulationMessageBox(ResourceSettingHelper.Text("COM_SID_SECURITY_OFF_NEUTRALID"));
                    return true;
                default:
                    break;
            }
            return false;
        }

        private void ShowEnergyRegulationMessageBox(string option)
        {
            List<Button> listButtons = new List<Button>()
            {
                new Button(
                    ResourcePictureMode.Text(ResourcePictureMode.TextType.OK),
                    OnOkButtonSelected),
                new Button(
                    ResourcePictureMode.Text(ResourcePictureMode.TextType.CANCEL),
                    OnCancelButtonSelected),
            };
            string contents = string.Format(ResourcePictureMode.Text(ResourcePictureMode.TextType.NID_COM_POP_PS_CURRENT_BRIGHTNESS_CONTROL_WITH_ERP), option);
            // EnergyRegulationCheck returns true right after this, leaving the change to the
            // button handlers, which read currentIndex.
            FSEventManager.Send(o => CompSettingCommon.ShowMessageBox(contents, listButtons));
        }

        private void OnCancelButtonSelected()
        {
            // Cancel steps past the rejected Off target: with two entries, 0 becomes 1 (On), which
            // passes the check, so On is selected and written.
            currentIndex = (currentIndex + 1) % savingSolutionData.Count;
            if (EnergyRegulationCheck(currentIndex))
            {
                return;
            }
            CurrentElement = Elements[currentIndex];
            UpdateItem();
            SetEnergySavingSolution(savingSolutionData[currentIndex]);
        }

        private void OnOkButtonSelected()
        {
            // OK applies the pending target in currentIndex, which is Off on this path, without
            // checking it again.
            CurrentElement = Elements[currentIndex];
            UpdateItem();
            SetEnergySavingSolution(savingSolutionData[currentIndex]);
        }

        public override void UpdateEnable()
        {
            FSLogger.DebugC("UpdateEnable");
            // Refreshes the checker's entry for this menu before the cached flag is read and
            // applied.
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.ENERGY_SAVING_SOLUTION);
            UpdateEnableStatus();
        }

        public void OnChange(string key, bool changedValue)
        {
            // IEnableListener callback for the key registered in RegisterUpdateHandler; key and
            // value are only logged, then the cached flag is read again.
            FSLogger.DebugC("key: %s1, changedValue: %s2", key, changedValue ? "T" : "F");
            UpdateEnableStatus();
        }

        public override void UpdateByOnShow()
        {
            FSLogger.DebugC("UpdateByOnShow");

            if (useCache)
            {
                // Deferred setup for the cached case: build the elements and register handlers
                // without forcing UpdateEnable.
                GenerateElements();
                RegisterUpdateHandler(false);
            }

            UpdateCurrentElement();
            // Clearing useCache lets OnSelected act and makes OnExit unregister the handlers.
            useCache = false;
            base.UpdateByOnShow();
        }

        private void UpdateEnableStatus()
        {
            // Reads the checker's cached flag for this menu and applies it through
            // SetEnableStatus.
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.ENERGY_SAVING_SOLUTION, out bool enable);
            FSLogger.DebugC("enable: %s1", enable ? "T" : "F");
            SetEnableStatus(enable);
        }
    }
}
