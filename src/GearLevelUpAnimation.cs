using UnityEngine;

public class GearLevelUpAnimation : MonoBehaviour {

    public float animationTime;
    public RarityController rarityController;
    private float animTimeLeft;
    public float upgradeAnimTorque;


    /// <summary>
    /// Hidden at start so the rarity effect shows only after PlayPlevelUpAnim.
    /// </summary>
    void Start() {
        rarityController.gameObject.SetActive(false);
    }

    /// <summary>
    /// rarity goes straight to SetRarity. The active rarity object must have a ParticleSystem in
    /// its children, or Play throws.
    /// </summary>
    public void PlayLevelUpAnim(int rarity, Rigidbody gearRotate = null) {
        //add torque to our gear to create a quick spin
        if(gearRotate != null) {
            gearRotate.AddTorque(0.0f, upgradeAnimTorque, 0.0f);
        }

        rarityController.gameObject.SetActive(true);
        rarityController.SetRarity(rarity);
        rarityController.CurrentRarityObject.GetComponentInChildren<ParticleSystem>().Play();
        animTimeLeft = animationTime;
    }


    void Update() {
        //if we have time left, count it down each frame
        if(animTimeLeft >= 0.0f) {
            animTimeLeft -= Time.deltaTime;
        } else {
            //if time has elapsed for a particle
            if(rarityController.gameObject.activeSelf)
                rarityController.gameObject.SetActive(false);
        }
    }
}
