/*
 * Item categories numbered one to six, so zero matches no member.
 */
namespace ThriftProtocol {
	public enum ItemType {
		Armor = 1,
        MeleeWeapon = 2,
        RangedWeapon = 3,
        Currency = 4,
        Boost = 5,
        Character = 6,
    }
}
