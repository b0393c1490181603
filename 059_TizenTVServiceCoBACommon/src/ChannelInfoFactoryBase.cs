/*
 * Default channel formatting rules for ChannelInfo: a hyphen separator, a major printed without
 * padding, and a minor valid only from 1 to 999. Reset records the current channel type, major and
 * minor so that overriding methods in subclasses can read them. Each subclass changes only the
 * members it overrides.
 */
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Service.CoBA.Common
{
    internal class ChannelInfoFactoryBase
    {
        protected ChannelType currentChannelType = (ChannelType)(-1);
        protected int currentMajor = -1;
        protected int currentMinor = -1;

        public virtual string Separator()
        {
            return "-";
        }

        public virtual bool CheckValidMinor(int minor)
        {
            FSLogger.DebugC($"minor: {minor}");

            if (minor > 0 && minor < 1000)
            {
                return true;
            }

            return false;
        }

        public virtual void Reset(ChannelType channelType, int major, int minor)
        {
            FSLogger.DebugC($"channelType: {FSLogger.GetEnumName(channelType)}, major: {major}, minor: {minor}");

            currentChannelType = channelType;
            currentMajor = major;
            currentMinor = minor;
        }

        public virtual int MajorDigit()
        {
            return 1;
        }
    }
}
