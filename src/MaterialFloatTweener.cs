using UnityEngine;

public class MaterialFloatTweener : MaterialTweener
{
	public float StartValue;
	public float EndValue;

	public override void ApplyFirst()
	{
		// Set the start value of the shader variable
		TweenMaterial.SetFloat(PropertyName, StartValue);
	}
	
	/// <summary>
	/// This is linear interpolation. For example, with StartValue 2, EndValue 6 and normalizedTime
	/// 0.25, the value is 3.
	/// </summary>
	protected override void Process(float elapsedTime, float normalizedTime)
	{
		// Update the value of this shader variable accordingly
		float value = (EndValue - StartValue) * normalizedTime + StartValue;
		TweenMaterial.SetFloat(PropertyName, value);
	}
}
