/*
 * Offers stateless helpers over the broadcast types plus one native query. IsTvsTerminated asks
 * the native library whether the TV service has ended and turns any loading or call failure into
 * false. ServiceModeToServiceProfile translates a ServiceMode into its ServiceProfile through a
 * fixed table. The two channel-type checks sort a ChannelType into analog or digital. One shared
 * instance is reached through Instance(), though the internal constructor lets other code in the
 * assembly create more.
 */
namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    using global::System.Runtime.InteropServices;
    using global::System.Collections.Generic;
    using Tizen.TV.Broadcast.TVService.API.Interface;
    using Tizen.TV.Broadcast.TVService.Types;

    internal class ServiceUtility : IServiceUtility
    {
        /// <summary>
        /// The static field is set by the runtime's type initialisation of Nested, which runs once
        /// and is thread-safe, so Instance() always returns the same object.
        /// </summary>
        private class Nested
        {
            internal static readonly ServiceUtility instance = new ServiceUtility();
        }

        public static ServiceUtility Instance ()
        {
            return Nested.instance;
        }

        internal ServiceUtility()
        {
        }

        /// <summary>
        /// Bound to libtvs-api.so. The flag goes by reference so the native function can set it.
        /// </summary>
        [DllImport("libtvs-api.so")]
        public static extern void TCServiceUtility_IsTvsTerminated(ref bool isTerminated);

        public void IsTvsTerminated(ref bool isTerminated)
        {
            try
            {
                // PrelinkAll binds every DllImport of this class up front, so a missing library or
                // entry point throws here, inside the try, rather than at the call. Any exception,
                // whether from binding or from the call, is caught and reported as isTerminated =
                // false.
                global::System.Runtime.InteropServices.Marshal.PrelinkAll(typeof(ServiceUtility));
                TCServiceUtility_IsTvsTerminated(ref isTerminated);
            }
            catch
            {
                isTerminated = false;
            }
            Logger.Debug("isTerminated=" + isTerminated);
        }

        public ServiceProfile ServiceModeToServiceProfile(ServiceMode serviceMode)
        {
            // The table is rebuilt on every call. Mapping goes by entry, not by name:
            // ServiceMode.Polsat maps to ServiceProfile.POLSAT, and ServiceMode.TIVUSAT to
            // ServiceProfile.Tivusat. The collection initializer calls Add, so a duplicated
            // ServiceMode key would throw ArgumentException on every call.
            Dictionary<ServiceMode, ServiceProfile> dict = new Dictionary<ServiceMode, ServiceProfile>()
            {
                {ServiceMode.ATSC, ServiceProfile.ATSC},
                {ServiceMode.DVB, ServiceProfile.DVB},
                {ServiceMode.ISDB, ServiceProfile.ISDB},
                {ServiceMode.Freesat, ServiceProfile.Freesat},
                {ServiceMode.CanalDigitalSat, ServiceProfile.CanalDigitalSat},
                {ServiceMode.TIVUSAT, ServiceProfile.Tivusat},
                {ServiceMode.CDTVVTelesat, ServiceProfile.CDTVVTelesat},
                {ServiceMode.Astra192e, ServiceProfile.Astra192e},
                {ServiceMode.DigitalPlus, ServiceProfile.DigitalPlus},
                {ServiceMode.DSmart, ServiceProfile.DSmart},
                {ServiceMode.Digiturk, ServiceProfile.Digiturk},
                {ServiceMode.Fransat, ServiceProfile.Fransat},
                {ServiceMode.FreeviewnzSat, ServiceProfile.FreeviewnzSat},
                {ServiceMode.NCPlus, ServiceProfile.NCPlus},
                {ServiceMode.NNK, ServiceProfile.NNK},
                {ServiceMode.Skylink, ServiceProfile.Skylink},
                {ServiceMode.Airtel, ServiceProfile.Airtel},
                {ServiceMode.HdAustria, ServiceProfile.HdAustria},
                {ServiceMode.Diveo, ServiceProfile.Diveo},
                {ServiceMode.CIOP1, ServiceProfile.CIOP1},
                {ServiceMode.CIOP2, ServiceProfile.CIOP2},
                {ServiceMode.NagSamOp1, ServiceProfile.NagSamOp1},
                {ServiceMode.NagSamOp2, ServiceProfile.NagSamOp2},
                {ServiceMode.NagSamOp3, ServiceProfile.NagSamOp3},
                {ServiceMode.NagSamOp4, ServiceProfile.NagSamOp4},
                {ServiceMode.DVBNT, ServiceProfile.DVBNT},
                {ServiceMode.OTAU, ServiceProfile.OTAU},
                {ServiceMode.Polsat, ServiceProfile.POLSAT},
                {ServiceMode.Tricolor, ServiceProfile.Tricolor},
                {ServiceMode.Telekarta, ServiceProfile.Telekarta},
                {ServiceMode.NTVPlus, ServiceProfile.NTVPlus},
                {ServiceMode.Sundirect, ServiceProfile.SunDirect},
                {ServiceMode.DIGI, ServiceProfile.DIGI},
                {ServiceMode.MTSSat, ServiceProfile.MTSSat},
                {ServiceMode.DishTV, ServiceProfile.DishTV},
                {ServiceMode.SimpliTV, ServiceProfile.SimpliTV},
                {ServiceMode.ALMA_SAT, ServiceProfile.ALMA_SAT},
                {ServiceMode.TKGS, ServiceProfile.TKGS},
                {ServiceMode.Bulgaria_A1, ServiceProfile.BulgariaA1},
                {ServiceMode.Japan_BS, ServiceProfile.JapanBS},
                {ServiceMode.Japan_CS, ServiceProfile.JapanCS},
                {ServiceMode.Freesat_M7, ServiceProfile.FreeSatM7},
                {ServiceMode.UPCDirect, ServiceProfile.UPCDirect},
                {ServiceMode.Focussat, ServiceProfile.FocusSat},
                {ServiceMode.Slovak_Telekom, ServiceProfile.SlovakTelekom},
                {ServiceMode.DIGI_Slovakia, ServiceProfile.DIGISlovakia},
                {ServiceMode.T_Mobile_CZ, ServiceProfile.TMobileCZ},
                {ServiceMode.Telly_CZ, ServiceProfile.TellyCZ},
                {ServiceMode.Osterreichliste, ServiceProfile.Osterreichliste},
                {ServiceMode.MAGYARORSZAG, ServiceProfile.MAGYARORSZAG},
                {ServiceMode.KCCL, ServiceProfile.KCCL},
                {ServiceMode.GTPL, ServiceProfile.GTPL},
            };

            // A mode missing from the table, for example one added to ServiceMode but not here,
            // falls through to ServiceProfile.Unknown instead of throwing.
            if (dict.ContainsKey(serviceMode))
            {
                return dict[serviceMode];
            }

            return ServiceProfile.Unknown;
        }

        /// <summary>
        /// Only ATV and CATV count as analog.
        /// </summary>
        public bool IsAnalogChannelType(ChannelType chType)
        {
            switch (chType)
            {
            case ChannelType.ATV:
            case ChannelType.CATV:
                return true;

            default:
                break;
            }
            return false;
        }

        /// <summary>
        /// Only DTV, CDTV and SDTV count as digital. Any type in neither list makes both checks
        /// return false.
        /// </summary>
        public bool IsDigitalChannelType(ChannelType chType)
        {
            switch (chType)
            {
            case ChannelType.DTV:
            case ChannelType.CDTV:
            case ChannelType.SDTV:
                return true;

            default:
                break;
            }
            return false;
        }
    }

}
