using System;
using System.Collections.Generic;
using ThriftDataModel;
using ThriftProtocol;

/// <summary>
/// Which gachas and offers the store shows. Step-up offers (GachaOffer.StepUpOrder 1, 2, ... within
/// one gacha; 0 for a plain offer) are bought in order, one step at a time, and start over after
/// the last step. GachaOfferState.ClaimCount in the profile counts the purchases of an offer.
/// </summary>
public static class GachaHelper
{
	/// <summary>
	/// True when the server time lies inside [startAt, endAt]. An empty or unreadable date leaves
	/// that side open.
	/// </summary>
	public static bool IsTimeRangeValid(string startAt, string endAt)
	{
		DateTime now = TimeUtility.ServerDateTime;
		DateTime time;
		if (DateTime.TryParse(startAt.Trim(), out time) && now < time)
		{
			return false;
		}
		if (DateTime.TryParse(endAt.Trim(), out time) && now > time)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// For each gacha with step-up offers, the id of the step to buy next: the step bought the
	/// fewest times, the earliest step on a tie.
	/// </summary>
	public static List<int> GetNextStepOfferIdList()
	{
		Dictionary<int, GachaOffer> next = new Dictionary<int, GachaOffer>();
		foreach (GachaOffer offer in Singleton<DataModelManager>.Instance.DataModel.GachaOffers.Values)
		{
			if (offer.StepUpOrder <= 0)
			{
				continue;
			}
			GachaOffer best;
			if (!next.TryGetValue(offer.GachaId, out best) || ClaimCount(offer.GachaOfferId) < ClaimCount(best.GachaOfferId)
				|| (ClaimCount(offer.GachaOfferId) == ClaimCount(best.GachaOfferId) && offer.StepUpOrder < best.StepUpOrder))
			{
				next[offer.GachaId] = offer;
			}
		}
		List<int> ids = new List<int>();
		foreach (GachaOffer offer in next.Values)
		{
			ids.Add(offer.GachaOfferId);
		}
		return ids;
	}

	/// <summary>
	/// A step-up offer is hidden unless it is the next step of its gacha.
	/// </summary>
	public static bool IsStepUpHiddenOffer(GachaOffer offer, List<int> nextStepOfferIds)
	{
		return offer.StepUpOrder > 0 && !nextStepOfferIds.Contains(offer.GachaOfferId);
	}

	/// <summary>
	/// False once the player has bought the offer OfferClaimLimit times; a limit of 0 means no
	/// limit.
	/// </summary>
	public static bool AvailableLimitOffer(int gachaOfferId)
	{
		int limit = Singleton<DataModelManager>.Instance.DataModel.GachaOffers[gachaOfferId].OfferClaimLimit;
		return limit == 0 || ClaimCount(gachaOfferId) < limit;
	}

	private static int ClaimCount(int gachaOfferId)
	{
		Dictionary<int, GachaOfferState> states = Singleton<UserProfileManager>.Instance.UserProfile.GachaOffers;
		GachaOfferState state;
		if (states != null && states.TryGetValue(gachaOfferId, out state))
		{
			return state.ClaimCount;
		}
		return 0;
	}
}
