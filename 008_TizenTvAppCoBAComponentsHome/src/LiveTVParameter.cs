using System.Globalization;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using CoBA = Tizen.TV.Service.CoBA;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class LiveTVParameter
    {
        public ParamSource Source = ParamSource.Unknown;
        public int HdmiPort = 0;
        /// <summary>
        /// -1 means no activity index was given.
        /// </summary>
        public int MbrIndex = -1;
        public string MVPDName = null;
        public string TVKeyID = null;

        public SourceType SourceType
        {
            get
            {
                switch (Source)
                {
                    case ParamSource.RF:
                        return SourceType.Tv;
                    case ParamSource.AV:
                        return SourceType.Av1;
                    case ParamSource.COMP:
                        return SourceType.Component;
                    case ParamSource.HDMI:
                        return SourceTypeConverter.GetHdmiSourceType(HdmiPort);
                    case ParamSource.RVU:
                        return SourceType.Rvu;
                    default:
                        break;
                }

                return SourceType.Undefined;
            }
        }

        /// <summary>
        /// Fields are set in order because HdmiPort and MbrIndex depend on the Source just parsed.
        /// </summary>
        public static void ResolveSourceValue(string value, ref LiveTVParameter param)
        {
            FSLogger.InfoC("value : %s1", 9999999, 9999999, 9999999, 9999999, 9999999, value);

            param.Source    = LiveTVParameter.ParseSource(value);
            // Only the single character after "HDMI" is the port, e.g. "HDMI2/3" gives port 2; a
            // non-digit there throws.
            param.HdmiPort  = param.Source == ParamSource.HDMI ? int.Parse(value.Substring(4, 1), NumberStyles.Any, CultureInfo.InvariantCulture) : 0;
            param.MbrIndex  = LiveTVParameter.ParseMbrActivityIndex(value, param);
            // Everything after the sixth character is taken as the key id, so a value of exactly
            // "TVKEY" throws.
            param.TVKeyID   = (param.Source == ParamSource.TVKey) ? value.Substring(6) : null;
        }

        public static ParamSource ParseSource(string value)
        {
            // Prefix checks need at least one character beyond the prefix, so a bare "AV", "COMP"
            // or "HDMI" falls through and ends as Unknown.
            if (value.Length >= 3 && value.Substring(0, 2).ToUpperInvariant() == "AV")
            {
                return ParamSource.AV;
            }
            else if (value.Length >= 5 && value.Substring(0, 4).ToUpperInvariant() == "COMP")
            {
                return ParamSource.COMP;
            }
            else if (value.Length >= 5 && value.Substring(0, 4).ToUpperInvariant() == "HDMI")
            {
                return ParamSource.HDMI;
            }
            else if (value.Length >= 5 && value.Substring(0, 5).ToUpperInvariant() == "TVKEY")
            {
                return ParamSource.TVKey;
            }

            // Whole-value matches are case-insensitive, e.g. "tvplus" gives TVPlus.
            switch (value.ToUpperInvariant())
            {
                case "RF":
                    return ParamSource.RF;
                case "TVPLUS":
                    return ParamSource.TVPlus;
                case "RVU":
                    return ParamSource.RVU;

                default:
                    break;
            }

            return ParamSource.Unknown;
        }

        private static int ParseMbrActivityIndex(string value, LiveTVParameter param)
        {
            // Only HDMI, AV and component values with a "/" carry an index; anything else gives
            // -1.
            if (CanHaveMbrActivityIndex(param) == false || value.Contains("/") == false)
            {
                return -1;
            }

            // The text after the last "/" must parse as a number, e.g. "AV1/2" gives 2; an empty
            // or non-numeric tail throws.
            return int.Parse(value.Substring(value.LastIndexOf("/", global::System.StringComparison.InvariantCulture) + 1), NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        private static bool CanHaveMbrActivityIndex(LiveTVParameter param)
        {
            switch (param.Source)
            {
                case ParamSource.HDMI:
                case ParamSource.AV:
                case ParamSource.COMP:
                    return true;

                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Unlike the SourceType property, this maps TVPlus and TVKey to Tv and treats RVU as
        /// unsupported.
        /// </summary>
        public static SourceType GetSourceType(ParamSource paramSource, int hdmiPort)
        {
            switch (paramSource)
            {
                case ParamSource.RF:
                case ParamSource.TVPlus:
                case ParamSource.TVKey:
                    return SourceType.Tv;
                case ParamSource.AV:
                    return SourceType.Av1;
                case ParamSource.COMP:
                    return SourceType.Component;
                case ParamSource.HDMI:
                    return SourceTypeConverter.GetHdmiSourceType(hdmiPort);
                default:
                    break;
            }

            FSLogger.ErrorC("Not supported source %s1", 9999999, 9999999, 9999999, 9999999, 9999999, FSLogger.GetEnumName(paramSource));
            return SourceType.Undefined;
        }
    }
}
