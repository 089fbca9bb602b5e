/*
 * Switches a d-pad between its untouched and touched images and moves the touched image. It
 * highlights a border by giving the active side alpha 1 and the other side alpha 0.5.
 */
using UnityEngine;

public class DpadManager : MonoBehaviour {
	
	public GameObject untouched;
	public GameObject touched;
	public UISprite leftBorder;
	public UISprite rightBorder;
	
	public void UpdateTouchPosition(float x, float y) {

		// Keeps the current z so that only x and y follow the touch.
		touched.transform.position = new Vector3(x, y, touched.transform.position.z);
	}
	
	public void Touch() {
		
		untouched.SetActive(false);
		touched.SetActive(true);
	}
	
	public void Release() {
		
		untouched.SetActive(true);
		touched.SetActive(false);
	}
	
	public void Left() {
		
		SetLeftAlpha(1f);
		SetRightAlpha(.5f);
	}
	
	public void Right() {
		
		SetLeftAlpha(.5f);
		SetRightAlpha(1f);
	}
	
	public void Neutral() {
		
		SetLeftAlpha(.5f);
		SetRightAlpha(.5f);
	}
	
	private void SetLeftAlpha(float newAlpha) {
		
		// Copies the RGB values and replaces only the alpha.
		Color oldColor = leftBorder.color;
		leftBorder.color = new Color(oldColor.r, oldColor.g, oldColor.b, newAlpha);
	}
	
	private void SetRightAlpha(float newAlpha) {
		
		Color oldColor = rightBorder.color;
		rightBorder.color = new Color(oldColor.r, oldColor.g, oldColor.b, newAlpha);
	}
}
