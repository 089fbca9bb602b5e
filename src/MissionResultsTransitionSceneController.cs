/*
 * On Start, sends the model's finish-mission request, when one is set, with its score and request
 * data; before transitioning out, it disables the UICamera so UI input stops.
 */
using UnityEngine;

public class MissionResultsTransitionSceneController : GameSceneController<MissionResultsTransitionSceneModel>
{
	//============================================
	private void Start()
	{
		if(model.SendFinishMissionRequest != null)
		{
			model.SendFinishMissionRequest(model.levelScore, model.mfr);
		}
	}
	
	//============================================
	public override void OnPrepareTransitionOut(SceneTransitionManager.Type type)
	{
		base.OnPrepareTransitionOut(type);
		
		GetComponent<UICamera>().enabled = false;
	}
}
