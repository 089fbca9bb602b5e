using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Has funcionality to allow the user to outoput enough effort to increase the gacha intensity.
/// When the user has done enough, it will burst the gacha open. 
/// </summary>
public class PlayPhase : MonoBehaviour
{
    private const string CUBE_PARENT_ANIM_NAME = "cubeanim";
    private const string PEDESTAL_ANIM_NAME = "pedestalanim";

    #region Data Fields

    #region Input Data

    public SwipeGestureController swipe;

    public float dragMultiplier;            // how fast the drag changes the state of the system
    public float maxDrag;                   // maximum amount of opposing drag force that can accumulate
    public float decaySpeed;                // if there is no drag, how much the system should "decay" towards 0

    #endregion

    #region Anim Data

    public float rotationMultiplier;        // the multiplier for how fast the cube should spin    
    public float pedestalRotationMultiplier;// multiplier for pedestal rotation

    public float endRevealSpinDelay;        // How much time should the cube spin extra before executing actual scene switch

    public float cubeDestWaitTime;          // Cube destination waiting time (in seconds)
    
    public float minDisplaceAnimSpeed;      // minimum animation speed of cube trans.
    public float maxDisplaceAnimSpeed;      
    
    public float displaceDistMultiplier;    // maximum distance of cube displacement
    public float endExplosiveForce;         // explosive force when cube displacement into mid air, move to next scene.
    public Transform explosionPoint;         // explosion position


    #endregion

    public MonoBehaviour nextPhase;

    public GearModelsHolder gearModels;
    public UISprite interactionBackground;
    public UISprite interactionFiller;

    public float timeToNextPhase;

    public ParticleController currentParticleSystem;
    public GameObject sparkCube;
    public GameObject sparkCubeParent;
    
    public GameObject pedestalSpinner;

    public GameObject loadingDisplay;

	public RarityColorHolder rarityColor;
    public float maxColorChangeSpeed;
    public float minColorChangeSpeed;

	public GachaRevealAudioController audioController;

    private float decayRate;
    private float sceneTime;
    private CubeAnimData[] tessCube;
	
    private float colorIndex;
    private float minCubeSpeed;
    private float maxCubeSpeed;
    private bool doneSpinning;

    #endregion

    #region Inner Classes

    /// <summary>
    /// Data containment class for cube object.
    /// </summary>
    private class CubeAnimData
    {
        /// <summary>
        /// oriLocalPos is the resting point the piece returns to. worldDisplacement is the distance
        /// left to travel in the current direction.
        /// </summary>
        public Vector3 oriLocalPos;     // Original local position of cube
        public Vector3 currentDir;      // Current direction vector of cube

        public Transform cubeRef;       // Reference to the cube transform object
        public bool isMovingAway;       // Boolean value to determine the cube is moving away from cube center or not

        public float endWait = 0f;      // Time to wait when the cube reaches the end of its destination     
        public float worldDisplacement = -1f; // the value to determine the destination from current position
    }

    #endregion

    /// <summary>
    /// The speed band starts at 0–0.25 here but is recomputed on the first FixedUpdate. Each cube
    /// child starts out pointing toward the centre, and the first flip sends it outward.
    /// </summary>
    void Start()
    {
        minCubeSpeed = 0;
        maxCubeSpeed = .25f;
        doneSpinning = false;
		audioController.PlayLoopSfx();

        swipe.dragDelegate = InputDrag;

        currentParticleSystem.gameObject.SetActive(true);
        interactionBackground.gameObject.SetActive(true);            
        interactionFiller.gameObject.SetActive(true);

        sparkCubeParent.gameObject.SetActive(true);
        sparkCube.gameObject.SetActive(true);

        sceneTime = 0;

        // Extract the cube transform references into tessCube
        int index = 0;

        tessCube = new CubeAnimData[sparkCube.transform.childCount];

        foreach (Transform child in sparkCube.transform)
        {
            tessCube[index] = new CubeAnimData();

            tessCube[index].cubeRef = child;
            tessCube[index].oriLocalPos = child.localPosition;
            tessCube[index].currentDir = (-child.localPosition).normalized;
            index++;
        }

        StartCoroutine(Transition());
    }

    void FixedUpdate()
    {
        sceneTime += Time.fixedDeltaTime;

        // Over timeToNextPhase seconds the band rises from 0–0.5 to 1–1, so intensity reaches 1
        // even with no input. Halfway through, the band is 0.5–1.
        minCubeSpeed = Mathf.Clamp(0 + (1 * (sceneTime / timeToNextPhase)), 0, 1f);
        maxCubeSpeed = Mathf.Clamp(0.5f + (1 * (sceneTime / timeToNextPhase)), 0, 1f);

        float targetIntensity = 0;
        float d = 0;       
        
        // Updating drag force towards decayRate
        if (decayRate >= 0)
        {
            decayRate -= Time.fixedDeltaTime * decaySpeed;
            decayRate = Mathf.Clamp(decayRate, 1f, maxDrag);
        }
        else
        {
            decayRate += Time.fixedDeltaTime * decaySpeed;
            decayRate = Mathf.Clamp(decayRate, -maxDrag, -1f);
        }
        
        d = Mathf.Abs(decayRate / maxDrag);
        targetIntensity = minCubeSpeed + d * (maxCubeSpeed - minCubeSpeed);

        // Reaching 1.0 ends the spin phase. The particle intensity is clamped to 0.99, but this
        // check uses the unclamped value.
        if (targetIntensity >= 1.0f)
        {
            doneSpinning = true;
        }

        currentParticleSystem.intensity = targetIntensity;
                       
        interactionFiller.width = (int)(targetIntensity * interactionBackground.width);

        sparkCubeParent.animation[CUBE_PARENT_ANIM_NAME].speed = targetIntensity * rotationMultiplier;

        pedestalSpinner.animation[PEDESTAL_ANIM_NAME].speed = targetIntensity * pedestalRotationMultiplier;		

		// Color changing on Pedestal, Particles and Filler
        colorIndex += Time.fixedDeltaTime * Mathf.Lerp(minColorChangeSpeed, maxColorChangeSpeed, targetIntensity);
        // colorIndex grows without bound; the modulo cycles through the rarity colours.
        SetSplashColors(rarityColor.rarityColors[(int)colorIndex % rarityColor.rarityColors.Length]);

        UpdateCubeAnim(currentParticleSystem.intensity);
    }

    /// <summary>
    /// Only horizontal drag counts. Dragging in either direction adds energy, because FixedUpdate
    /// uses the absolute value.
    /// </summary>
    public void InputDrag(Vector2 delta)
    {
        // we just update the decay rate as more inputs gets added.
        decayRate += delta.x * dragMultiplier;
    }

    private void UpdateCubeAnim(float intensity)
    {
        // maps current intensity to cube animation speed
        float speed = minDisplaceAnimSpeed + (intensity * (maxDisplaceAnimSpeed - minDisplaceAnimSpeed));

        // maps current intensity to displmentDistMultiplier
        float dist = intensity * displaceDistMultiplier;

        foreach (CubeAnimData data in tessCube)
        {
            // if this cube object has end waiting time, count down the timer 
            if (data.endWait > 0)
            {
                data.endWait -= Time.fixedDeltaTime;
                continue;
            }

            // A piece reverses when its travel runs out. Moving in, it travels back the exact
            // distance to its resting point. Moving out, it travels a random distance up to dist.
            // It then pauses for a random time.
            if (data.worldDisplacement <= 0)
            {
                data.isMovingAway = !(data.isMovingAway);
                data.currentDir = -(data.currentDir);

                if (!data.isMovingAway)
                {
                    data.worldDisplacement = (data.cubeRef.localPosition - data.oriLocalPos).magnitude;
                }
                else
                {
                    data.worldDisplacement = UnityEngine.Random.Range(0, dist);
                }
                
                data.endWait = UnityEngine.Random.value * cubeDestWaitTime;
            }

            Vector3 dir = data.currentDir;
            // currentDir is normalised, so the counter goes down by the same distance the piece
            // moves.
            data.worldDisplacement -= dir.magnitude * speed * Time.fixedDeltaTime;
            data.cubeRef.localPosition += dir * speed * Time.fixedDeltaTime;
        }
    }

	/// <summary>
	/// Waits for the spin to finish and for all gear loads to complete, then explodes the cube
	/// pieces with physics and enables the reveal phase.
	/// </summary>
	IEnumerator Transition()
	{
		while (!doneSpinning)
			yield return null;
			
		audioController.PlayOpenSfx();
	
		// Transition for each gear object
		// Present the first element
		if ( gearModels.IsGearLoading )
		{
			loadingDisplay.SetActive( true );
			
			while ( gearModels.IsGearLoading )
				yield return null;
			
			loadingDisplay.SetActive( false );
		}				
		
		swipe.dragDelegate = null;
        interactionBackground.gameObject.SetActive(false);
        interactionFiller.gameObject.SetActive(false);
		
		enabled = false;
		
		sparkCubeParent.animation.Stop();
        foreach(CubeAnimData cube in tessCube) 
		{
			cube.cubeRef.collider.enabled = true;
			// The pieces are reparented out of the animated parent so the stopped animation no
			// longer controls them.
			cube.cubeRef.parent = sparkCubeParent.transform.parent;
			cube.cubeRef.rigidbody.useGravity = true;
			cube.cubeRef.rigidbody.AddExplosionForce(endExplosiveForce, explosionPoint.position, 30);
        }
		nextPhase.enabled = true;
		currentParticleSystem.StopAllParticles();
		
		// Force all pedestal to original position
		float totalTime = 0;
		float sparkHideTime = endRevealSpinDelay;
		float startRotateSpeed = pedestalSpinner.animation[PEDESTAL_ANIM_NAME].speed;

		// The pedestal slows from its spin speed back to normal speed over endRevealSpinDelay.
		while (totalTime <= sparkHideTime)
		{
			totalTime += Time.deltaTime;
			pedestalSpinner.animation[PEDESTAL_ANIM_NAME].speed = Mathf.Lerp(startRotateSpeed, 1f, totalTime / sparkHideTime);
			yield return null;
		}
	}
	
	private void SetSplashColors(Color currentColor)
    {
		currentParticleSystem.color = currentColor;
        pedestalSpinner.renderer.materials[0].SetColor("_Glow", currentColor);
		
        interactionFiller.color = interactionFiller.color = currentColor;
    }
}
