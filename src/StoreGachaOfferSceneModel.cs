/*
 * Scene model carrying a gacha type id, which defaults to -1, and its image.
 */
using UnityEngine;

public class StoreGachaOfferSceneModel : SceneModel
{
    public int gachaTypeId = -1;
    public Texture gachaTypeImage;
}
