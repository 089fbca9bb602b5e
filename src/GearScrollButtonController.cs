/*
 * Scroll-list button for one gear item. A press passes the button itself to the parent scene
 * controller. ShowGearImage loads the gear prefab through a HolographicPrefabProxy on the same
 * object, only to copy its thumbnail into the button texture.
 */
using UnityEngine;

public class GearScrollButtonController : ButtonController {

    public RarityController rarity;
    public UITexture gearTexture;
    public GameObject currentlyEquipped;
    public GameObject equippedOnOther;
    public UILabel gearLevelLabel;
    public Transform sellGearSelection;
    public TweenScale tween;
    public TweenAlpha loadingIcon;

    [HideInInspector]
    public GearDetailSceneController parentSceneController;
    [HideInInspector]
    public string gearInstanceId;

    private void OnGearButtonPressed() {
        parentSceneController.OnItemPreviewButtonPressed(this);
    }

    public void ShowGearImage(string asset, int bundleId) {
        HolographicPrefabProxy proxy = GetComponent<HolographicPrefabProxy>();
        proxy.LoadAssetAsync(asset, bundleId, AfterGearLoaded);
    }

    public void ShowGearLevel(int level)
    {
        gearLevelLabel.text = level.ToString();
    }

    /// <summary>
    /// The loaded prefab needs a ThumbnailHolder. Once its texture is taken, the loading icon is
    /// hidden and the prefab instance is destroyed, because only the thumbnail is shown.
    /// </summary>
    private void AfterGearLoaded(HolographicPrefabProxy proxy) {
        gearTexture.mainTexture = proxy.Prefab.GetComponent<ThumbnailHolder>().thumbnail;
        loadingIcon.gameObject.SetActive(false);
        Destroy(proxy.Prefab);
    }

    public void EnableAlphaEffect(bool status)
    {
        if(status == true) {
            gameObject.GetComponent<UIWidget>().alpha = 0.5f; //50% transparent 
        } else {
            gameObject.GetComponent<UIWidget>().alpha = 1f; //fully opaque 
        }
    }
}
