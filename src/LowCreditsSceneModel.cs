/*
 * Empty StandardPopupDataModel subclass; SceneTransitionManagerHelper.LowCreditsPopup fills its
 * fields and shows it.
 */
using UnityEngine;

public class LowCreditsSceneModel : StandardPopupDataModel {
}
