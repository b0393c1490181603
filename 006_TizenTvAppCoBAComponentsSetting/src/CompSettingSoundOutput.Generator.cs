/*
 * Builds the list of sound output entries that CompSettingSoundOutput shows and cycles through.
 * Each entry goes into the soundOutputData dictionary under the next free index, and the built
 * elements are then copied into Elements. GenerateElements runs under autoLock, clears the
 * previous list and calls the per-source generators in a fixed order, so insertion order is the
 * order in which a select steps from one output to the next. A connected headphone short-circuits
 * everything and becomes the only entry. Each other generator checks a feature flag, a vconf key
 * or a SoundOutputCommon or AcmApi query, and appends nothing when its source is absent.
 */
using System;
using Tizen.TV.Application;
using Tizen.TV.System;
using Tizen.TV.System.Hdmicec;
using Tizen.TV.Network.Speaker;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Multimedia;
using Tizen.TV.Accessory.Usbsound;

using SoundOutput = Tizen.Tv.App.CoBA.Components.Setting.SoundOutputElementCommon.SoundOutput;
using DualType = Tizen.Tv.App.CoBA.Components.Setting.SoundOutputElementCommon.DualType;
using AcmApi = Tizen.TV.Network.Speaker.AcmApi;
using NetSpkListInfo = Tizen.TV.Network.Speaker.AcmApi.NetSpkListInfo;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public partial class CompSettingSoundOutput
    {
        /// <summary>
        /// Rebuilds soundOutputData and Elements from the current device state but only resets
        /// currentIndex to zero. UpdateCurrentElement has to run afterwards to point the index at
        /// the active output.
        /// </summary>
        private void GenerateElements()
        {
            lock (autoLock)
            {
                // A failed read is only logged. Generation continues with whatever value the call
                // left in currentDualType, and that value decides which dual-speaker entry, if
                // any, passes the equality check in GenerateDualSpeakerData.
                if (Vconf.GetInt(SYMPHONY_STATUS, out int currentDualType) != 0)
                {
                    FSLogger.ErrorC("Get Vconf db/ssc/display_3dcollaboration_supported failed");
                }

                // Reset together with the list, so an index taken from the previous list is never
                // applied to the new one.
                currentIndex = 0;

                soundOutputData.Clear();

                // With a headphone connected the list holds just that entry, and Elements is
                // already filled inside GenerateHeadPhoneData, so the empty-list check below is
                // never reached on this path.
                if (GenerateHeadPhoneData())
                    return;

                GenerateTvSpeakerData();
                GenerateDualSpeakerData(currentDualType, DualType.HDMI);
                // Symphony mode of the multiroom generator adds no per-speaker entries. It can
                // only add the Wifi dual entry, which then sits right after the HDMI dual entry.
                GenerateMultiRoomData(true, currentDualType);
                GenerateDualSpeakerData(currentDualType, DualType.SoundFrame);
                GenerateDualSpeakerData(currentDualType, DualType.OpticalBass);
                GenerateDualSpeakerData(currentDualType, DualType.HDMIBass);
                GenerateDualSpeakerData(currentDualType, DualType.Optical);
                GenerateReceiverData();
                if (SoundOutputCommon.FlagCenterSpeaker)
                {
                    GenerateCenterSpeakerData(currentDualType);
                }

                GenerateMultiRoomData();
                GenerateLineOutSpeakerData();
                GenerateBtDeviceData();
                GenerateUsbDeviceData();
                GenerateExternalSpeakerData();
                if (SoundOutputCommon.FlagCenterSpeaker)
                {
                    GenerateCenterModeExternalSpeakerData();
                }

                // Keys run from 0 to Count-1 because every generator inserts under
                // soundOutputData.Count, so Elements[i] lines up with soundOutputData[i].
                Elements = new Element[soundOutputData.Count];

                for (int i = 0; i < soundOutputData.Count; ++i)
                {
                    Elements[i] = soundOutputData[i].element;
                }

                // When nothing was generated, Elements has already been replaced by an empty array
                // by the time this exception leaves the method.
                if (soundOutputData.Count == 0)
                {
                    throw new Exception("SoundOutput Data is empty!");
                }
            }
        }

        /// <summary>
        /// Returns true only when a headphone is connected, after making it the single entry at
        /// index 0. When it returns false the list is left untouched.
        /// </summary>
        private bool GenerateHeadPhoneData()
        {
            if (!SoundOutputCommon.IsHeadPhoneConnected())
                return false;

            //Add HeadPhone becasue HeadPhone should be first item
            SoundOutputData tmpData = new SoundOutputData();
            tmpData.soundOutputData.soundOutputType = SoundOutput.HeadPhone;
            tmpData.element = new SoundOutputElement(this, tmpData.soundOutputData);
            soundOutputData.Add(soundOutputData.Count, tmpData);

            //All other speakers are unknown
            Elements = new Element[soundOutputData.Count];
            Elements[0] = soundOutputData[0].element;
            return true;
        }

        private void GenerateLineOutSpeakerData()
        {
            if(SoundOutputCommon.FlagSupportLineOut == false)
            {
                FSLogger.InfoC("FlagSupportLineOut false");
                return;
            }

            // Only an earjack value of exactly 1 adds the line-out entries.
            Vconf.GetInt(EARJACK_VCONF, out int lineOut);
            if (lineOut != 1)
            {
                return;
            }

            // Appends a LineOut entry followed by a HeadPhone entry, so both become selectable in
            // that order.
            SoundOutputData tmpData = new SoundOutputData();
            tmpData.soundOutputData.soundOutputType = SoundOutput.LineOut;
            tmpData.element = new SoundOutputElement(this, tmpData.soundOutputData);
            soundOutputData.Add(soundOutputData.Count, tmpData);

            //Actually Line Out and Head phone can not exist at same time.
            SoundOutputData tmpData2 = new SoundOutputData();
            tmpData2.soundOutputData.soundOutputType = SoundOutput.HeadPhone;
            tmpData2.element = new SoundOutputElement(this, tmpData2.soundOutputData);
            soundOutputData.Add(soundOutputData.Count, tmpData2);
        }

        /// <summary>
        /// When present, the built-in speaker entry is always index 0, because it is generated
        /// first after the headphone check.
        /// </summary>
        private void GenerateTvSpeakerData()
        {
            if(SoundOutputCommon.FlagSupportInternalSpeaker == false)
            {
                return;
            }

            SoundOutputData tmpData = new SoundOutputData();
            tmpData.soundOutputData.soundOutputType = SoundOutput.TvSpeaker;
            tmpData.element = new SoundOutputElement(this, tmpData.soundOutputData);
            soundOutputData.Add(soundOutputData.Count, tmpData);
        }

        /// <summary>
        /// Adds at most one entry per call, using the output type mapped from generalDualType. It
        /// adds it only when that type's numeric value equals the symphony status read by the
        /// caller and db/ssc/show_symphony is set. For example, the HDMI call adds TvDualReceiver
        /// only if (int)DualType.HDMI matches currentDualType.
        /// </summary>
        private void GenerateDualSpeakerData(int currentDualType, DualType generalDualType)
        {
            FSLogger.DebugC(  "is_3dcollobation_supported: %d1, generalDualType: %s1", currentDualType, FSLogger.GetEnumName(generalDualType));

            if ((int)generalDualType != currentDualType)
            {
                return;
            }

            bool showSymphony;
            Vconf.GetBool("db/ssc/show_symphony", out showSymphony);
            if (!showSymphony)
            {
                return;
            }

            SoundOutputData tmpData = new SoundOutputData();

            // A DualType without a case here falls through the switch, and the new tmpData is
            // dropped without being added.
            switch (generalDualType)
            {
                case DualType.HDMI:
                    tmpData.soundOutputData.soundOutputType = SoundOutput.TvDualReceiver;
                    tmpData.element = new SoundOutputElement(this, tmpData.soundOutputData);
                    soundOutputData.Add(soundOutputData.Count, tmpData);
                    break;
                case DualType.Wifi:
                    tmpData.soundOutputData.soundOutputType = SoundOutput.TvDualMultiRoom;
                    tmpData.element = new SoundOutputElement(this, tmpData.soundOutputData);
                    soundOutputData.Add(soundOutputData.Count, tmpData);
                    break;
                case DualType.Optical:
                    tmpData.soundOutputData.soundOutputType = SoundOutput.TvDualExternal;
                    tmpData.element = new SoundOutputElement(this, tmpData.soundOutputData);
                    soundOutputData.Add(soundOutputData.Count, tmpData);
                    break;
                case DualType.SoundFrame:
                    tmpData.soundOutputData.soundOutputType = SoundOutput.TVDualSoundFrame;
                    tmpData.element = new SoundOutputElement(this, tmpData.soundOutputData);
                    soundOutputData.Add(soundOutputData.Count, tmpData);
                    break;
                case DualType.OpticalBass:
                    tmpData.soundOutputData.soundOutputType = SoundOutput.OpticalBass;
                    tmpData.element = new SoundOutputElement(this, tmpData.soundOutputData);
                    soundOutputData.Add(soundOutputData.Count, tmpData);
                    break;
                case DualType.HDMIBass:
                    tmpData.soundOutputData.soundOutputType = SoundOutput.HDMIBass;
                    tmpData.element = new SoundOutputElement(this, tmpData.soundOutputData);
                    soundOutputData.Add(soundOutputData.Count, tmpData);
                    break;
            }
        }

        private void GenerateReceiverData()
        {
            // Receiver, Bluetooth, USB, external and center-mode external entries all follow one
            // pattern. SoundOutputCommon fills the entry data by reference and returns false when
            // that device is absent, in which case nothing is appended.
            SoundOutputData tmpData = new SoundOutputData();
            if (!SoundOutputCommon.GetReceiverData(ref tmpData.soundOutputData))
            {
                return;
            }

            tmpData.element = new SoundOutputElement(this, tmpData.soundOutputData);
            soundOutputData.Add(soundOutputData.Count, tmpData);
        }

        private void GenerateBtDeviceData()
        {
            SoundOutputData tmpData = new SoundOutputData();
            if (!SoundOutputCommon.GetBtDeviceData(ref tmpData.soundOutputData))
            {
                return;
            }

            tmpData.element = new SoundOutputElement(this, tmpData.soundOutputData);
            soundOutputData.Add(soundOutputData.Count, tmpData);
        }

        private void GenerateUsbDeviceData()
        {
            SoundOutputData tmpData = new SoundOutputData();
            if (!SoundOutputCommon.GetUsbDeviceData(ref tmpData.soundOutputData))
            {
                return;
            }

            tmpData.element = new SoundOutputElement(this, tmpData.soundOutputData);
            soundOutputData.Add(soundOutputData.Count, tmpData);
        }

        /// <summary>
        /// Two modes share the availability checks. With multiRoomSymphonyCase false, every network
        /// speaker becomes its own entry through GetMultiRoomSpeakerData. With it true, no speaker
        /// entries are added and the speakers are only scanned to decide whether to add the Wifi
        /// dual entry.
        /// </summary>
        private void GenerateMultiRoomData(bool multiRoomSymphonyCase = false, int currentDualType = -1)
        {
            if (!AcmApi.FlagEnableNetworkSpeaker())
            {
                FSLogger.DebugC("NetworkSpeaker Disable");
                return;
            }

            if (!SoundOutputCommon.IsACMServiceReady())
            {
                FSLogger.InfoC("ACM service not ready");
                // Nothing is added on this pass. The class subscribes to
                // SoundOutputCommon.ACMServiceReadyEvent, whose handler rebuilds the whole list,
                // so network speakers are picked up when that event fires.
                SoundOutputCommon.WaitACMServiceReady();
                return;
            }

            NetSpkListInfo[] speakers;
            int count;

            speakers = AcmApi.GetNetSpkListInfo(out count);

            FSLogger.DebugC("CompSettingSoundOutput Network Count: %d1", count);

            // With no speakers the method returns before the symphony fallback below, so the Wifi
            // dual entry is not added either.
            if (count < 1)
            {
                return;
            }

            int lastIndex = AcmApi.GetLastConnectSatIdx();
            FSLogger.ErrorC("lastIndex: %d1", lastIndex);
            bool addWifiSymphony = false;

            foreach (NetSpkListInfo speaker in speakers)
            {
                if (!multiRoomSymphonyCase)
                {
                    SoundOutputData tmpData = new SoundOutputData();
                    SoundOutputCommon.GetMultiRoomSpeakerData(speaker, ref tmpData.soundOutputData);
                    tmpData.element = new SoundOutputElement(this, tmpData.soundOutputData);
                    soundOutputData.Add(soundOutputData.Count, tmpData);
                }
                else
                {
                    FSLogger.ErrorC("is_3dcollobation_supported: %d1, speakerInfo.m_nID: %d2", currentDualType, speaker.m_nID);

                    // Example: with status value 2 and lastIndex 4, the speaker whose m_nID is 4
                    // triggers GenerateDualSpeakerData(2, DualType.Wifi). That call still requires
                    // (int)DualType.Wifi to equal 2 and show_symphony to be set.
                    if (currentDualType == 2 && speaker.m_nID == lastIndex)
                    {
                        GenerateDualSpeakerData(2, DualType.Wifi);
                        addWifiSymphony = true;
                    }
                }
            }

            // Fallback for symphony mode when no speaker matched lastIndex. In default mode
            // currentDualType keeps its -1 default, so this block does not run there.
            if (!addWifiSymphony && currentDualType == 2)
            {
                FSLogger.ErrorC("addWifiSymphony is false but should be added");
                GenerateDualSpeakerData(2, DualType.Wifi);
            }
        }

        private void GenerateExternalSpeakerData()
        {
            SoundOutputData tmpData = new SoundOutputData();
            if (!SoundOutputCommon.GetExternalSpeakerData(ref tmpData.soundOutputData))
            {
                return;
            }

            tmpData.element = new SoundOutputElement(this, tmpData.soundOutputData);
            soundOutputData.Add(soundOutputData.Count, tmpData);
        }

        /// <summary>
        /// Adds a receiver-based entry retyped as WallCenterModeReceiver. It reuses
        /// GetReceiverData, so without a receiver nothing is added.
        /// </summary>
        private void GenerateCenterSpeakerData(int dualType)
        {
            // Until needCheckCM is set, the entry is added only if the active output is already a
            // receiver or a center-mode receiver. Otherwise the flag is set and this pass adds
            // nothing, so the entry first appears on the next rebuild. OnSelected also sets the
            // flag when a Receiver entry is chosen.
            if (!needCheckCM)
            {
                SoundOutput currentSpk = SoundOutputCommon.SoundOutput();
                if (currentSpk != SoundOutput.WallCenterModeReceiver && currentSpk != SoundOutput.Receiver)
                {
                    FSLogger.InfoC("needCheckCM: %s1, currentSpk:%s2 ", needCheckCM?"T":"F", FSLogger.GetEnumName(currentSpk));
                    needCheckCM = true;
                    return;
                }
            }

            // A dualType of 1 together with a CEC receiver reported available suppresses the
            // center entry.
            if (dualType == 1 && HdmiCec.CecIsReceiverAvailable() == 1)
            {
                FSLogger.InfoC("dualType: %d1 Support sympony, not add center mode", dualType);
                return;
            }

            SoundOutputData tmpData = new SoundOutputData();
            if (!SoundOutputCommon.GetReceiverData(ref tmpData.soundOutputData))
            {
                FSLogger.ErrorC("GetReceiverData failed");
                return;
            }

            tmpData.soundOutputData.soundOutputType = SoundOutput.WallCenterModeReceiver;
            tmpData.element = new SoundOutputElement(this, tmpData.soundOutputData);
            soundOutputData.Add(soundOutputData.Count, tmpData);
        }

        private void GenerateCenterModeExternalSpeakerData()
        {
            SoundOutputData tmpData = new SoundOutputData();
            if (!SoundOutputCommon.GetCenterModeExternalSpeakerData(ref tmpData.soundOutputData))
            {
                return;
            }

            tmpData.element = new SoundOutputElement(this, tmpData.soundOutputData);
            soundOutputData.Add(soundOutputData.Count, tmpData);
        }
    }
}
