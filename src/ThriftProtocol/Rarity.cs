/*
 * Five rarity tiers numbered one to five, rising from Common to Legendary.
 */
namespace ThriftProtocol {
	public enum Rarity {
		Common = 1,
        Uncommon = 2,
        Rare = 3,
        Epic = 4,
        Legendary = 5,
    }
}
