using UnityEngine;

public class RarityColorHolder : MonoBehaviour {
	// the rarity values
	public int[] rarityValues;
	// the colours, in alignment with the rarities array
	public Color[] rarityColors;

	// get the current color for the specified rarity index
	public Color GetColorForRarity( int rarity ) {
		// Unmatched rarities fall back to white; rarityColors must be at least as long as
		// rarityValues.
		for( int i = 0; i < rarityValues.Length; ++i ) {
			if( rarity == rarityValues[ i ] ) {
				return rarityColors[ i ];
			}
		}

		return Color.white;
	}
}
