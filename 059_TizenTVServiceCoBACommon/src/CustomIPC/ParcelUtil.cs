/*
 * Serializes and parses the parcels exchanged between proxy and stub: a function call carries a
 * method ID, a function ID and an encoded bundle, while a listener message carries a method ID
 * followed by the listener's delegate ID, once flag and listener ID. Each ParseParcel reads its
 * fields in the order the matching MakeParcel writes them but skips the method ID, which the
 * caller must read first.
 */
using Tizen.Applications.RPCPort;

namespace Tizen.TV.Service.CoBA.Common.CustomIPC
{
    internal sealed class ParcelUtil
    {
        internal static void MakeParcel(Parcel parcel, int methodID, string functionID, Tizen.Applications.Bundle bundle)
        {
            parcel.WriteInt(methodID);
            parcel.WriteString(functionID);
            // A null bundle is sent as a bundle holding only the no_param key, so ParseParcel on
            // the receiving side turns it back into null.
            if (bundle == null)
            {
                bundle = new Tizen.Applications.Bundle();
                bundle.AddItem(CommonKey.KEY_NO_PARAM, "no_param");
            }
            parcel.WriteString(bundle.Encode());
        }

        internal static void MakeParcel(int methodID, Parcel parcel, CallbackBase param)
        {
            parcel.WriteInt(methodID);
            parcel.WriteInt(param.delegateId);
            parcel.WriteBool(param.once);
            parcel.WriteString(param.ListenerId);
        }

        internal static void ParseParcel(Parcel parcel, out string functionID, out Tizen.Applications.Bundle bundle)
        {
            functionID = parcel.ReadString();
            string str = parcel.ReadString();
            if (string.IsNullOrEmpty(str))
            {
                FSLogger.DebugC("Empty string in parcel");
                bundle = null;
                return;
            }
            bundle = Tizen.Applications.Bundle.Decode(str);
            bundle.TryGetItem(CommonKey.KEY_NO_PARAM, out string item);
            if (!string.IsNullOrEmpty(item))
            {
                FSLogger.DebugC("No param");
                bundle = null;
            }
        }

        internal static void ParseParcel(Parcel parcel, CallbackBase param)
        {
            param.delegateId = parcel.ReadInt();
            param.once = parcel.ReadBool();
            param.ListenerId = parcel.ReadString();
        }
    }
}
