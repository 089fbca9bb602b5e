/*
 * Keeps one displayed model under a PrefabProxy and wraps the base asset loading with a ready
 * flag, a callback and a WaitObject. LoadAssetAsync makes a new WaitObject and starts a coroutine.
 * That coroutine clears the flag, waits for the base load and then sets the flag. It then swaps in
 * the loaded prefab with UpdateModel, runs the callback and marks the WaitObject complete.
 */
using UnityEngine;
using System.Collections;

public class HolographicPrefabProxy : PrefabProxy {
    public GameObject displayedModel;
    protected bool assetIsReady = false;
    protected WaitObject loadWaitObject;
    
    public bool AssetLoaded {
        get {
            return assetIsReady;
        }
    }
    public bool IsCurrentlyShowing {
        get {
            if ( displayedModel != null){
                return displayedModel.activeSelf;
            }
            // With no model yet, visibility falls back to the inverse of
            // deactiveAllAtInstantiation.
            return !deactiveAllAtInstantiation;
        }
        set{
            if( displayedModel != null){
                displayedModel.SetActive( value );
            }
        }
    }

    public virtual void Start() {
        if (displayedModel != null) {

            UpdateModel(displayedModel);
        }
    }
    
    public virtual void UpdateModel(GameObject model) {
        
        // Passing in the current model again keeps it instead of destroying it.
        if (displayedModel != model && displayedModel != null) {

            Destroy(displayedModel);
        }
        
        // Visibility is read from the old model before the swap and applied to the new one, so a
        // hidden model stays hidden when it is replaced.
        bool isCurrentlyShowing = IsCurrentlyShowing;
        displayedModel = model;
        IsCurrentlyShowing = isCurrentlyShowing;
    }
    
    public virtual WaitObject LoadAssetAsync(string assetName, int bundleId, System.Action<HolographicPrefabProxy> callback, Transform debugPreb=null, bool forceAsync=false) {
        loadWaitObject = new WaitObject();
        StartCoroutine(ChangeAssetCoroutine(assetName, bundleId, callback, debugPreb,forceAsync));
        return loadWaitObject;
    }
    
    protected virtual IEnumerator ChangeAssetCoroutine(string assetName, int bundleId, System.Action<HolographicPrefabProxy> callback, Transform debugPreb=null, bool forceAsync=false)
    {
        assetIsReady = false;
        yield return StartCoroutine(ChangeAssetCoroutine(assetName, bundleId, debugPreb, forceAsync));
        assetIsReady = true;

        UpdateModel(prefab);
        
        if (callback != null) {

            callback(this);
        }
        
        // Notify observers of the LoadAssetAsync operation that we're all done loading.
        if (loadWaitObject != null){
            loadWaitObject.Complete = true;
        }
    }
}
