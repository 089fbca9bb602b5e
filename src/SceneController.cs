using UnityEngine;

public class SceneController<T> : SceneControllerBase where T: SceneModel
{
	protected T model;

	protected virtual T MakeDefaultModel()
	{
		return null;
	}

	protected override void SetOriginalModel(SceneModel sceneModel)
	{
		// If we can't cast it, then see if the given model is null or a default model.
		// In either of these two cases, make our own default model
		var asT = sceneModel as T;
		// A null model, a DefaultSceneModel or a wrong type is replaced by MakeDefaultModel. Only
		// a wrong type fails the assert.
		if (asT == null || sceneModel == null
			|| sceneModel.GetType() == typeof(SceneTransitionManager.DefaultSceneModel))
		{
			BridaFen.Assert.True(sceneModel == null || sceneModel.GetType() == typeof(SceneTransitionManager.DefaultSceneModel),
				"We were given the wrong kind of model " + (sceneModel != null ? sceneModel.GetType().ToString() : "null") + ", expecting " + typeof(T).Name);
			// When there is no default (null), the original model goes to the base class and model
			// later ends up null.
			asT = MakeDefaultModel();
			if (asT != null)
			{
				sceneModel = asT;

				// Replace the model with our default, we should now get the
				// right kind of type
				ReplaceModel(asT);
			}
		}

		base.SetOriginalModel(sceneModel);
	}

	protected override void SetModel(SceneModel sceneModel)
	{
		base.SetModel(sceneModel);
		// Null when the model is not a T.
		model = sceneModel as T;
	}
}
