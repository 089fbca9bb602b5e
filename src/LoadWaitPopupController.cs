/*
 * Keeps the popup open until the model's IsLoading becomes false, then closes it.
 */
using UnityEngine;
using System.Collections;

public class LoadWaitPopupController : PopupController
{
    IEnumerator Start ()
    {
        LoadWaitPopupModel currentModel = (LoadWaitPopupModel)sceneModel;
        while(currentModel.IsLoading)
            yield return null; // wait until download / upload is complete.

        Close();
	}
}
