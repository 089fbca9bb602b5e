/*
 * Holds references to the player's car and robot forms: their collectors, attack probes, camera
 * and animation overrides, weapon targets and damage effect origins. Awake gathers the damage
 * origins and the alternate ranged probe. The gun controller is found lazily on first use, and
 * ShowAttackVolumes toggles the probes' visibility.
 */
using UnityEngine;

public class PlayerTransformer : MonoBehaviour
{

    private const string AltRangedProbeName = "AltRangedProbe";

	public GameObject CarNode;
	public GameObject RobotNode;
	
	public CapsuleCollider carCollectorCollider;
    public CapsuleCollider robotCollectorCollider;
	
	public Transform ForwardProbe;
    public Transform RamProbe;
    public Transform AltRangedProbe { get ; private set; }
    public GameObject CameraOverrides;

	public string AnimOverridesLayerName;
	
	public Transform RangedWeaponHandTarget;
	public Transform RangedWeaponAimTarget;

    public PlayerAudioOverrides audioOverrides;
	
	[HideInInspector]
	private GunController _gunController;
	public GunController gunController
	{
		get
		{
			// Looked up through the robot's weapon placement manager; if there is no manager or no
			// ranged weapon yet, null is returned and the lookup repeats on the next access.
			if (_gunController == null)
			{
				CharacterWeaponPlacementManager wpm = RobotNode.GetComponent<CharacterWeaponPlacementManager>();
	
				if (wpm != null && wpm.rangedWeapon != null)
				{
					_gunController = wpm.rangedWeapon.GetComponent<GunController>();
				}
			}
			return _gunController;
		}
	}

	[HideInInspector]
	public Transform robotDamageVfxOrigin;
	[HideInInspector]
	public Transform carDamageVfxOrigin;

	private void Awake()
	{		
		PlayerAnimEvents animEvents = RobotNode.GetComponent<PlayerAnimEvents>();
		robotDamageVfxOrigin = animEvents.damageTransform;

		// Snaps the car form to its parent's origin.
		CarNode.transform.localPosition = Vector3.zero;

		animEvents = CarNode.GetComponent<PlayerAnimEvents>();
		carDamageVfxOrigin = animEvents.damageTransform;
		
		AltRangedProbe = transform.FindRecursive(AltRangedProbeName);
	}

	private bool showAttackVolumes;
	
	public bool ShowAttackVolumes
	{
		get { return showAttackVolumes; }
		set 
		{ 
			showAttackVolumes = value;
			SetAttackVolumeColor();
		}
	}

	private void SetAttackVolumeColor()
	{
		// Alpha 0 hides the probe material; 0.5 makes it half visible when attack volumes are
		// shown.
		ForwardProbe.renderer.material.color = new Color(1, 1, 1, 0);
		if (showAttackVolumes)
			ForwardProbe.renderer.material.color = new Color(1, 1, 1, 0.5f);
		
		RamProbe.renderer.material.color = new Color(1, 1, 1, 0);
		if (showAttackVolumes)
			RamProbe.renderer.material.color = new Color(1, 1, 1, 0.5f);
		
	}
	
	private void Reset()
	{
		ForwardProbe.gameObject.SetActive(false);
		RamProbe.gameObject.SetActive(false);
		SetAttackVolumeColor();
	}
	
}
