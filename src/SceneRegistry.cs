public static class SceneRegistry {
	
    /// <summary>
    /// Values follow declaration order from 0, and stored or sent integers depend on that order.
    /// </summary>
    public enum Scene {
        Default, // WARNING! 'Default' MUST BE THE FIRST ELEMENT!!!  Default MUST stay in spot 0 or the GoToNextScene code will break!!!
		_NULL,
		OpeningSplash,
		MainMenu,
		MissionSelect,
		Minigame,
		MissionResults,
		LoadingPopupScene,
		StandardPopupScene,
		TexturedPopupScene,
		CharacterUpgradePopup,
		CharacterDetail,
		CharacterPrep,
		GearDetail,
		StoreGacha,
		StoreGachaOffer,
		Login,
		LowCreditScene,
		LowStarsPopup,
		GachaReveal,
		CharacterUpgradeStats,
		EnergonRechargePopup,
		DebugPanel,
		GachaBonusPopup,
		Inbox,
		ReviveAfterDyingPopup,
		FriendInvite,
		OpeningPreLoad,
		BankPage,
		Settings,
		PromoPopup,
		WebViewPopupScene,
		ConfirmationPopupScene,
		News,
		CharacterLevelupStats,
		Inventory,
		OpeningCinematic,
		MissionResultsTransition,
		LoadWaitPopup,
		RateUs,
		GachaConfirmationPopupScene,
		Invalid,
		// WARNING! NEVER add new values to the middle of this list!  Only ADD TO THE BOTTOM!  otherwise the GTM won't work
    }
	
	public const float kDefaultSceneLoadingDelay = 1.0f;	
	
	/// <summary>
	/// Only Minigame waits for the old scene.
	/// </summary>
	public static bool WaitForOldSceneBeforeNextLoads(Scene incomingScene)
	{
		switch(incomingScene)
		{
		case Scene.Minigame:
			return true;
		}
		return false;		
	}
	
	/// <summary>
	/// Returns false for every scene.
	/// </summary>
	public static bool ShowLoadingImmediately(Scene incomingScene)
	{
		return false;		
	}
}
