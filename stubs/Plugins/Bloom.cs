// Stand-in for the Bloom image effect of Unity's standard assets: keeps its intensity; nothing renders.
using UnityEngine;

public class Bloom : MonoBehaviour
{
	public float bloomIntensity = 0.5f;
}
