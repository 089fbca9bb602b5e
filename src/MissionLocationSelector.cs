using UnityEngine;

/// <summary>
/// Mission select's map bar: the map title and the previous and next arrows. On the last map a
/// "coming soon" button replaces the next arrow once the final mission has a star; a hint marks the
/// next arrow after a new map was unlocked.
/// </summary>
public class MissionLocationSelector : MonoBehaviour
{
	public UILabel mapLabel;
	public GameObject prevButton;
	public GameObject nextButton;
	public GameObject comingSoonButton;
	public GameObject rightButtonHelp;

	public void SetLocationInfo(int mapId, bool isFirst, bool isLast, bool isComingSoon, bool showRightButtonHelp)
	{
		mapLabel.text = "지역 " + mapId;
		prevButton.SetActive(!isFirst);
		nextButton.SetActive(!isLast);
		comingSoonButton.SetActive(isLast && isComingSoon);
		rightButtonHelp.SetActive(showRightButtonHelp && !isLast);
	}
}
