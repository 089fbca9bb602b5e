/*
 * Shows one help image at a time and hides the one shown before it.
 */
using UnityEngine;

public class HelpMenuController : MonoBehaviour {
	
	public enum ImageName
	{
		Controls,
		EnergonPacks,
		Objectives
	}
	
	public GameObject[] Images;
	private GameObject currentImage;
	
	public void SetImage(ImageName name) {
		if (currentImage != null) currentImage.SetActive(false);
		// The enum value indexes Images, so the array order must match Controls, EnergonPacks,
		// Objectives.
		Images[(int)name].SetActive(true);
		currentImage = Images[(int)name];
	}
	
	public void OnControls() {
		SetImage(ImageName.Controls);
	}
	
	public void OnSparks() {
		SetImage(ImageName.EnergonPacks);
	}
	
	public void OnObjectives() {
		SetImage(ImageName.Objectives);
	}
}
