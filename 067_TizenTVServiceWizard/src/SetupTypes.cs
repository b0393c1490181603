// ReSharper disable once CheckNamespace
namespace Tizen.TV.Service.Wizard
{
	/// <summary>
	/// The kinds of setup the wizard runs: WizardContext maps each setup name it is launched with
	/// ("PNP_SETUP", "INITIAL_SETUP", ...) to one of these; an unknown name is None. FirstTime,
	/// Standby and Hybrid_PnP are kinds the callers test for that no setup name maps to.
	/// </summary>
	public enum SetupTypes
	{
		None,
		OOBE,
		Initial,
		MobileInitial,
		SmartHub,
		NetworkTerms,
		TV,
		Hotplug,
		AudioTroubleShooting,
		VideoTroubleShooting,
		Terms,
		Sso,
		SsoAlone,
		FullSso,
		UniversalRemote,
		Network,
		Channel,
		Provider,
		LiteMvpd,
		DirectAccess,
		EasyConnect,
		AiSpeaker,
		AiSpeakerMenu,
		AiSpeakerError,
		EnterpriseEnrollment,
		VoiceOnboarding,
		VoiceOnboardingVoiceId,
		OsuTerms,
		PrivacychoiceTerms,
		ProviderRecommend,
		ZeroConfiguration,
		Sample,
		Sample_Hybrid1,
		Sample_Hybrid2,
		FirstTime,
		Standby,
		Hybrid_PnP,
		ArtPromotion,
	}
}
