/*
 * Holds the icon texture for a character set on a GameObject.
 */
using UnityEngine;

public class CharacterSpecificUIHolder : MonoBehaviour 
{
	public Texture2D characterSetIcon;
}
