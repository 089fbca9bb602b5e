/*
 * Category offsets with explicit values; declaration order differs from numeric order, for example
 * Gacha 5000 follows Armor 111000.
 */
using System;
namespace ThriftDataModel {
	public enum BundleOffset {
		Environment = 0, 
		Character = 1000, 
		RangedWeapon = 2000, 
		MeleeWeapon = 3000,
        Armor = 111000,
        Map = 112000,
        CharacterSet = 1130000,
        Gacha = 5000,
        Item = 4000,
        Portrait = 6000,
        Enemy = 7000,
        Cinematic = 8000,
    }
}	
