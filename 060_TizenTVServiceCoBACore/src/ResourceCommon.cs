/*
 * Maps each TextType to the text ResourceHelper returns for it, using the member's name as the
 * text id, so the enum only names the texts the core asks for.
 */
namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// The texts of the core's popups and picture modes, by TextType (the text id is the type's name).
    /// </summary>
    internal static class ResourceCommon
    {
        /// <summary>
        /// Members are looked up only by name, so renaming one changes the id asked for; their
        /// order and numeric values are not used here.
        /// </summary>
        public enum TextType
        {
            AgreeTerms,
            AppAvailMsg,
            ByAgreeingCanDoThings,
            COM_SID_TERMS_AND_CONDITIONS_UPDATED_OK_FESURES_SERVICE,
            CanUseSmartFeatures,
            Cancel,
            ConectWifi,
            ConfirmDelete,
            Connect,
            Connected,
            ContentSmartHub,
            ContentSmartHub_CN,
            DrmWarning,
            Dynamic,
            Eco,
            FilmMaker,
            Game,
            GetServicesFeatures,
            HdrPlus,
            Intelligent,
            Movie,
            Natural,
            NetworkError,
            No,
            NoLongerAvailableMix,
            NoNetworkConnection,
            NoNetworkSettings,
            NoWifiConnection,
            Ok,
            RetailBright,
            RetailDark,
            SignIn,
            Standard,
            StartSetup,
            TV_SID_EDEN_1_TERM_BEEN_UPDATED,
            TV_SID_EDEN_MIX_TERMS_UPDATED,
            TermAndPolish,
            TroubleShoot,
            UnableConnectNW,
            Unknown,
            UpdateingTryAgain,
            WIFIConnecting,
            Yes,
        }

        public static string Text(TextType type)
        {
            // ToString gives the member name, so for example Ok asks for the id "Ok".
            return ResourceHelper.Text(type.ToString());
        }
    }
}
