/*
 * After the standard popup setup, shows the model's texture in the image widget; a null texture
 * leaves the image unchanged.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class TexturedPopupSceneController : StandardPopupController 
{	
	public UITexture image;
	
	public override void Start() 
	{
		base.Start();
		
		Texture tex = ((TexturedPopupSceneModel)model).image;
		if(tex != null)
		{
			image.mainTexture = tex;
		}
	}
}
