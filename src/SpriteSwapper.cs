/*
 * Switches a UISprite on the same object between two sprite names and tracks which one is shown.
 */
using UnityEngine;

public class SpriteSwapper : MonoBehaviour {
	
	public string spriteName1;
	public string spriteName2;
	private UISprite sprite;
	private bool useSprite1 = true;
	
	// Use this for initialization
	void Start () {
		sprite = GetComponent<UISprite>();
		
		if (sprite == null) {
			Debug.LogError("ERROR: SpriteSwapper requires a UISprite on the same object!");
		}
	}
	
	public void SwapSprites() {
		// The state starts on sprite 1, so the first swap shows spriteName2, even after an
		// explicit switch.
		useSprite1 = !useSprite1;
		sprite.spriteName = useSprite1 ? spriteName1 : spriteName2;
	}
	
	public void SwitchToSprite1() {
		useSprite1 = true;
		sprite.spriteName = spriteName1;
	}
	
	public void SwitchToSprite2() {
		useSprite1 = false;
		sprite.spriteName = spriteName2;
	}
}
