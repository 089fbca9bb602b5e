/*
 * Switches a sprite by a flag: true shows activeSpriteName, false shows inactiveSpriteName.
 */
using UnityEngine;

public class StarIconController : MonoBehaviour
{
	public UISprite sprite;
	private string activeSpriteName = "star";
	private string inactiveSpriteName = "star_grey";
	
	public void SetActive(bool active)
	{
		sprite.spriteName = (active) ? activeSpriteName : inactiveSpriteName;
	}
}
