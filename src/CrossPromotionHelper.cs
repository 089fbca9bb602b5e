/*
 * Shows cross-promotions through SocialService on every second call to ShowCrossPromotion, and
 * never once SetFirstRun has been called; the result is only logged.
 */
using Ixdalor;

public class CrossPromotionHelper
{
	private static int missionCounter;
    private static SocialService.showPromotions_onCompleteCallback mz;
	static bool firstRun = false;

	public static void SetFirstRun()
	{
		firstRun = true;
	}

	public static void ShowCrossPromotion()
	{
		// Counter values 1, 3, 5… pass, so the second, fourth and sixth calls show promotions.
		if (!firstRun && missionCounter % 2 == 1)
		{
	       SocialService.showPromotions (null, null, delegate( DismissableAPIStatus status, Error error ) {
	            if (null != error) {
					Log.Error("Show Promotions Error: " + error);
	            } else {
	                Log.Debug("Show Promotions succeeded");
	            }
	        });			
		}

		missionCounter++; // regardless of if a Cross Promotion is show for this play
	}
}
