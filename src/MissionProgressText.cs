/*
 * Formats mission objective progress for a UILabel on the same object, reading the done and needed
 * counts from a PlayerStatTracker.
 */
using ThriftProtocol;
using UnityEngine;

public class MissionProgressText : MonoBehaviour
{
	public MiniGameManager mgr;
	public PlayerStatTracker playerStats;
	
	UILabel label;
	string connector = " needed for star: ";
	string completed = "All stars earned";
	string empty = string.Empty;
	
	// Use this for initialization
	void Start ()
	{	
		label = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Returns "done / needed" followed by the objective name on a second line, e.g. "12 /
	/// 20\nKills"; Survive and unknown types replace the whole string with a single label.
	/// </summary>
	string TextForObjectiveType(ObjectiveType type)
	{
		string ret = playerStats.objectiveCompleteValue + " / " + playerStats.valueForObjective + "\n"; 
		switch (type)
		{
			case ObjectiveType.MeleeKills:
				ret += "Melee Kills";
				break;
			case ObjectiveType.SparksCollected:
				ret += "Sparks";
				break;
			case ObjectiveType.TotalKills:
				ret += "Kills";
				break;
			case ObjectiveType.RangedKills:
				ret += "Ranged Kills";
				break;
			case ObjectiveType.LevelScore:
				ret += "Level Score";
				break;
			case ObjectiveType.Survive:
				ret = "Survive";
				break;
			default:
				ret = "UNKNOWN OBJECTIVE";
				Debug.LogError("Unknown objective type encountered");
				break;
		}

		return ret;
	}
}
