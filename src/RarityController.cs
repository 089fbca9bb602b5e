using UnityEngine;

public class RarityController : MonoBehaviour {
	// the rarity values
	public int[] rarityValues;
	// one rarity frame for each rarity index
	public GameObject[] rarityFrames;
	// the current rarity
	private int currentRarityIndex = -1;

	// the current rarity
	public GameObject CurrentRarityObject {
		get {
			// return null so we can safely call gameObject.SetActive inline
			if( currentRarityIndex < 0 || currentRarityIndex >= rarityFrames.Length )
				return null;

			return rarityFrames[ currentRarityIndex ];
		}
	}

	void Start() {
		// default to first rarity
		if( currentRarityIndex < 0 ) {
			// Passes 0 as a rarity value, not an index, so if no entry equals 0 every frame is
			// hidden and the index stays -1.
			SetRarity( 0 );
		}
	}

	public void SetRarity( int rarity ) {
		// Every frame is switched, so only a matching frame stays visible; with duplicates the
		// last match becomes current.
		for( int i = 0; i < rarityValues.Length; ++i ) {
			// enable the frame that is equal to the rarity
			if( rarity == rarityValues[ i ] ) {
				rarityFrames[ i ].SetActive( true );
				currentRarityIndex = i;
			}
			// else disable the frame
			else {
				rarityFrames[ i ].SetActive( false );
			}
		}
	}
}
