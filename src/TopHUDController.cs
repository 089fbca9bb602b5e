/*
 * Drives the top HUD: fades in the stars, gold, hard-currency, energon and gift-count labels,
 * fills them from the user profile, and counts down the time until energon is full. Setup waits
 * for the startup manager's callback and finds the item named energon. It then subscribes to
 * profile updates, which redraw the labels and restart the countdown, and to
 * IxdalorBalanceUpdated, which rewrites only the hard-currency label. OnDestroy removes both
 * subscriptions through the same startup callback and unregisters the volume handler.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using ThriftDataModel;
using Helpers;

public class TopHUDController : MonoBehaviour
{
    public UILabel heading;
    public UILabel subHeading;
    public UILabel starsLabel;
    public UILabel hardCurrencyLabel;
    public UILabel softCurrencyLabel;
    public OverlayMenuController overlayMenu;
    public BackButton backButton;
    public UILabel notification;
    long lastRechargeTime;
    public UITexture transformersLogo;

    public UISprite energonMax;
    public UILabel energonLabel;
    public UIProgressBar energonProgressBar;
    public UILabel energonTimer;

    ThriftDataModel.Item energonItem;

    public AudioSource backgroundMusicAudio;

    public void Awake()
    {
        // The labels stay invisible until UpdatePlayerInfo fills them and fades them to full alpha
        // over half a second.
        starsLabel.alpha = 0f;
        hardCurrencyLabel.alpha = 0f;
        softCurrencyLabel.alpha = 0f;

        Singleton<VolumeController>.Instance.RegisterVolumeController(SetVolume);
    }



    public void Start()
    {
        Singleton<StartupManager>.Instance.Callback(delegate()
        {
            // Looked up by exact name; if nothing matches, an error is logged and the labels and
            // timer are not started.
            energonItem = Singleton<DataModelManager>.Instance.DataModel.Items.Values.ToList().Find(x => x.Name == "energon");

            if (energonItem != null)
            {
                UpdatePlayerInfo();
                RestartEnergonTimers();

                
                
            }
            else
            {
                Debug.LogError("No currency found for Energon in Items");
            }

            // These subscriptions are made whether or not the energon item was found.
            Singleton<UserProfileManager>.Instance.Updated += OnUserProfileUpdated;
            Singleton<IxdalorPurchaseManager>.Instance.IxdalorBalanceUpdated += OnIxdalorBalanceUpdated;
        });
    }

    void OnUserProfileUpdated(ThriftProtocol.UserProfile newUserProfile)
    {
        UpdatePlayerInfo();
        RestartEnergonTimers();
    }

    void OnIxdalorBalanceUpdated(int newBalance)
    {
        hardCurrencyLabel.text = newBalance.ToString("N0");
    }

    void OnDestroy()
    {
        Singleton<VolumeController>.Instance.RemoveVolumeController(SetVolume);

        Singleton<StartupManager>.Instance.Callback(delegate()
        {
            Singleton<UserProfileManager>.Instance.Updated -= OnUserProfileUpdated;
            Singleton<IxdalorPurchaseManager>.Instance.IxdalorBalanceUpdated -= OnIxdalorBalanceUpdated;
        });
    }

    public void SetVolume(float sfxVolume, float musicVolume)
    {
        backgroundMusicAudio.volume = musicVolume;
    }

    public void StopAudio()
    {
        backgroundMusicAudio.Stop();
    }

    public void PlayAudio()
    {
        backgroundMusicAudio.Play();
    }

    public void RestartEnergonTimers()
    {
        // Unity makes a destroyed component compare equal to null, so updates that arrive after
        // destruction return here instead of touching its labels.
        if (this == null)
        {
            return;
        }

        // Stops any earlier countdown so only one EnergonTimer runs; any other coroutine on this
        // component stops too.
        StopAllCoroutines();

        StartCoroutine(EnergonTimer(energonItem));
    }

    public void UpdatePlayerInfo()
    {
        if (this == null)
        {
            return;
        }

        HOTween.To(starsLabel, 0.5f, "alpha", 1f);
        HOTween.To(hardCurrencyLabel, 0.5f, "alpha", 1f);
        HOTween.To(softCurrencyLabel, 0.5f, "alpha", 1f);

        starsLabel.text = Singleton<UserProfileManager>.Instance.UserProfile.CurrentStars().ToString("N0");
        softCurrencyLabel.text = Singleton<UserProfileManager>.Instance.UserProfile.CurrentGold().ToString("N0");

        energonProgressBar.value = PlayerInventory.GetNormalizedCurrentEnergon(energonItem);
        energonLabel.text = Singleton<UserProfileManager>.Instance.UserProfile.CurrentEnergon(energonItem).ToString("N0") + "/" + energonItem.MaxValue.ToString("N0");

        // Cached balance from the purchase manager; OnIxdalorBalanceUpdated overwrites it whenever
        // a fetch completes.
        hardCurrencyLabel.text = IxdalorPurchaseManager.Balance.ToString("N0");
        
        int notes = Singleton<UserProfileManager>.Instance.UserProfile.GiftInbox.Count;

        // The badge is hidden when the gift inbox is empty.
        notification.gameObject.SetActive(notes > 0);
        notification.text = string.Format("{0}", notes);
    }

    public IEnumerator EnergonTimer(ThriftDataModel.Item energon)
    {
        // Missing units times the recharge rate, minus the time since the last recharge, divided
        // by 1000. Example: max 10, current 7, rate 60000 and elapsed 15000 give (3 × 60000 −
        // 15000) / 1000 = 165, shown as 00:02:45.
        float timeRemaining = ((float)(energonItem.MaxValue - Singleton<UserProfileManager>.Instance.UserProfile.CurrentEnergon(energonItem)) * (float)energonItem.RechargeRate -
            Singleton<UserProfileManager>.Instance.UserProfile.TimeDifferenceFromLastRecharge()) / 1000f;
            
        // Full energon or an overdue recharge gives zero or less, so the timer is hidden without
        // counting.
        if (timeRemaining > 0)
        {
            energonTimer.gameObject.SetActive(true);

            float timeGap = 1.0f;
            int hours = 0;
            int mins = 0;
            int sec = 0;

            // Counts down one second per pass and re-reads the bar and label each time, so
            // recharges show as they happen; at 0 the timer is hidden, and the next pass reaches
            // −1 and ends the loop.
            while (timeRemaining >= 0)
            {
                sec = (int)timeRemaining % 60;
                mins = (int)(timeRemaining / 60) % 60;
                hours = (int)(timeRemaining / 3600) % 60;
                if(hours <= 0 && mins <= 0 && sec <= 0) {
                    energonTimer.gameObject.SetActive(false);
                }
                energonTimer.text = "" + hours.ToString("D2") + ":" + mins.ToString("D2") + ":" + sec.ToString("D2");
                energonProgressBar.value = PlayerInventory.GetNormalizedCurrentEnergon(energonItem);
                energonLabel.text = Singleton<UserProfileManager>.Instance.UserProfile.CurrentEnergon(energonItem).ToString("N0") + "/" + energonItem.MaxValue.ToString("N0");

                yield return new WaitForSeconds(timeGap);
                timeRemaining -= timeGap;
            }
        }
        energonTimer.gameObject.SetActive(false);
    }

    public void OnMenuButton()
    {
        overlayMenu.show();
    }

    public void OnAddCurrencyButton()
    {
        // Show ixdalor bank page
        IxdalorPurchaseManager.ShowIxdalorBankPage(delegate(IxdalorPurchaseManager.Result result)
        {
            if (result == IxdalorPurchaseManager.Result.Success)
            {
                // Shows the cached balance, which may not yet include the new purchase;
                // OnIxdalorBalanceUpdated sets the label again after the next fetch.
                hardCurrencyLabel.text = IxdalorPurchaseManager.Balance.ToString("N0");
            }
        });
    }
}
