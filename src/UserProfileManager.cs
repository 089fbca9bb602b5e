/*
 * Keeps the single current UserProfile and merges partial updates into it. UpdateUserProfile
 * adopts the first profile it receives. For each later profile it copies over only the non-null
 * fields among those it handles, then raises Updated with the stored profile. WaitForUserProfile
 * is a coroutine that yields once per frame until the first profile has arrived.
 */
using System.Collections;
using ThriftProtocol;
using UnityEngine;

public class UserProfileManager : Singleton<UserProfileManager>
{
    public delegate void UpdatedCallback(UserProfile newUserProfile);
    public event UpdatedCallback Updated;
    /// <summary>
    /// Raises Updated through a Utilities helper rather than invoking the event directly. It passes
    /// the merged stored profile, not the incoming one.
    /// </summary>
    private void OnUpdated() { 
        Utilities.SafelyExecuteMultiCastDelegateUsingReflection(this.Updated,this.UserProfile);
    }

    private UserProfile _userProfile = null;

	public UserProfile UserProfile
    {
        get { return this._userProfile; }
    }

    public IEnumerator WaitForUserProfile() {
        while (UserProfile == null) {
            yield return null;
        }
    }

    private bool initialized = false;

    /// <summary>
    /// Sets the flag once; any repeated call returns early and does nothing else.
    /// </summary>
    public void Init() {
        if (initialized) return;
        initialized = true;
    }

    /// <summary>
    /// On the first call, the incoming object becomes the stored profile, so the copies below
    /// assign its fields to themselves. Only these seven fields are merged, so FbInviteStats keeps
    /// its stored value.
    /// </summary>
    public void UpdateUserProfile(UserProfile newUserProfile)
    {
        if (this._userProfile == null)
        {
            this._userProfile = newUserProfile;
        }
        
        if(newUserProfile.UserStats != null) {
            this._userProfile.UserStats = newUserProfile.UserStats;
        }

        if(newUserProfile.Inventory != null) {
            this._userProfile.Inventory = newUserProfile.Inventory;
        }

        if(newUserProfile.EquipmentByCharacterId != null) {
            this._userProfile.EquipmentByCharacterId = newUserProfile.EquipmentByCharacterId;
        }

        if(newUserProfile.MissionProgress != null) {
            this._userProfile.MissionProgress = newUserProfile.MissionProgress;
        }

        if(newUserProfile.Wallet != null) {
            this._userProfile.Wallet = newUserProfile.Wallet;
        }

        if (newUserProfile.GachaOffers != null)
        {
            this._userProfile.GachaOffers = newUserProfile.GachaOffers;
        }

        if (newUserProfile.GiftInbox != null)
        {
            this._userProfile.GiftInbox = newUserProfile.GiftInbox;
        }

        this.OnUpdated();
    }
}
