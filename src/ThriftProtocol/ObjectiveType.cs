/*
 * Seven objective kinds numbered one to seven, from kill counts to survival.
 */
namespace ThriftProtocol {
	public enum ObjectiveType {
		TotalKills = 1,
        MeleeKills = 2,
        RangedKills = 3,
        SparksCollected = 4,
        LevelScore = 5,
        Survive = 6,
        SurviveLimit = 7,
    }
}
