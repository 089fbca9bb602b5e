/*
 * Entry points invoked by name that turn events into effects. Each spawns particles from the
 * shared ParticleFactory, shakes the camera, toggles trails on child MinigameTrailRenderers, or
 * forwards to PlayerController.instance. Bound particles use an index stored by SetNextNode, so
 * that call must come before PlayBoundParticles.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAnimEvents : MonoBehaviour {
	
	public List<Transform> boundNodes = new List<Transform>();
	private int nextNodeIndex = 0;
	public Transform damageTransform;
	public Transform leftFoot;
	public GameObject[] leftFootImpactFX;
	
	public Transform rightFoot;
	public GameObject[] rightFootImpactFX;
	
	private MinigameTrailRenderer[] trails; 

	void Awake(){
		// Cached once, so trail renderers added as children later are not toggled.
		trails = GetComponentsInChildren<MinigameTrailRenderer>();
	}
	
	private void ShakeCamera(float intensity){
		CameraManager.instance.SetCameraEffect(CameraEffect.Shake, intensity);
	}
	
	private void PlayParticles(GameObject particleSys){
		GameObject particleSystem = Singleton<ParticleFactory>.Instance.GetParticleSystem(particleSys);
		// The particle system is placed at this object's position but not parented, so it does not
		// follow the player.
		particleSystem.transform.position = transform.position;
	}
	
	void SetNextNode(int nodeIndex){
		nextNodeIndex = nodeIndex;
	}
	
	private void PlayBoundParticles(GameObject particleSys){
		// An index at or beyond the node count spawns nothing.
		if(boundNodes.Count > nextNodeIndex){
			GameObject particleSystem = Singleton<ParticleFactory>.Instance.GetParticleSystem(particleSys);
			// Parented to the chosen node and reset to unit scale, zero offset and identity
			// rotation, so it follows that node.
			particleSystem.transform.parent = boundNodes[nextNodeIndex];
			particleSystem.transform.localScale = new Vector3(1f,1f,1f);
			particleSystem.transform.localPosition = Vector3.zero;
			particleSystem.transform.localRotation = new Quaternion(0,0,0,1f);
		}
	}
	
	void DashDamagePoint(){
		PlayerController.instance.OnDashDamagePoint();
	}
	
	public void OnLeftFootImpact(int fxIndex)
	{
		if(fxIndex < leftFootImpactFX.Length)
		{
			StartFootImpact(leftFoot.transform, leftFootImpactFX[fxIndex]);
		}
	}
	
	public void OnRightFootImpact(int fxIndex)
	{
		if(fxIndex < rightFootImpactFX.Length)
		{
			StartFootImpact(rightFoot.transform, rightFootImpactFX[fxIndex]);
		}
	}
		
	public void StartFootImpact(Transform sourceObject, GameObject fxPrefab){
		if(sourceObject && fxPrefab){
			GameObject particleSys = Singleton<ParticleFactory>.Instance.GetParticleSystem(fxPrefab);
			
			particleSys.transform.position = sourceObject.position;
			particleSys.transform.rotation = Quaternion.LookRotation(Vector3.forward);
			// Height is pinned at 0.01 after copying the foot position, keeping only the foot's x
			// and z.
			particleSys.transform.position = new Vector3(particleSys.transform.position.x, 0.01f, particleSys.transform.position.z);

		}
	}
	
	public void OnCrumpleEvent(){
	}
	
	public void OnRightHeadButt(){
		PlayerController.instance.DoAltMeleeAttack(false);
	}
	
	public void OnLeftHeadButt(){
		PlayerController.instance.DoAltMeleeAttack(true);
	}
	
	public void AltToMeleeTrailOn(){
		foreach(MinigameTrailRenderer trail in trails){
			// The "altToMelee" key is passed to every cached trail.
			trail.EnableTrail("altToMelee");
		}
	}
	
	public void AltToMeleeTrailOff(){
		foreach(MinigameTrailRenderer trail in trails){
			trail.DisableTrail("altToMelee");
		}
	}
	
	public void StartDealFireDamage(){
		PlayerController.instance.StartDealFireDamage();
	}
	
	public void StopDealFireDamage(){
		PlayerController.instance.StopDealFireDamage();
	}
}
