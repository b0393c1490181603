/*
 * Declares the read-only view of one broadcast program that HCProgramAPI returns; in the shown
 * implementation every member reads its value from native code on each call.
 */
using System;
using System.Collections.Generic;

namespace Tizen.TV.Broadcast.ItvsHybridInfo
{
    public interface IHCProgram
    {
        string Title();
        string ThumbnailUrl(int imageType);
        ulong StartTime();
        long Duration();
        long UtcDuration();
        string Detail();
        bool IsSignLanguage();
        bool IsSubtitleAvailable();
        bool IsDataServiceAvailable();
        bool IsAudioDescription();
        List<Tuple<byte, byte>> GetContentsInfo();
        string GetGuidance();
        uint GetPDSD();
    }
}
