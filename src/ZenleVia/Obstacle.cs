/*
 * An obstacle that swaps between an intact model and a broken model. Awake records the intact
 * model's local pose and finds rigidbodies on both models and an optional DebrisLaunch on the
 * broken one. Initialize runs on every enable; it reactivates and repositions the intact model and
 * hides the broken one. Break hides the intact model, shows the broken one and launches its debris
 * away from the breaker, resetting the debris physics first if this instance was broken before.
 * When a child AudioSource exists, its volume follows the shared VolumeController's sfx value.
 */
using UnityEngine;

namespace ZenleVia
{ 
    public class Obstacle : MonoBehaviour 
    { 
        public bool breakable = true;
        public AttackInfo damageStruct;
        public GameObject activeObject;
        public GameObject destroyedObject;

        Vector3 origPos;
        Quaternion origRot;

        Rigidbody activeRb;
        Rigidbody destroyedRb;

        DebrisLaunch launcher;

        bool broken = false;

        AudioSource generalAudio;

        void Awake()
        {
            if (activeObject == null)
            {
                Debug.LogError(name + " doesn't have an Active object reference!");
                // Returning here skips all the lookups, leaving the stored pose and rigidbody
                // references at their defaults.
                return;
            }

            origPos = activeObject.transform.localPosition;
            origRot = activeObject.transform.localRotation;

            activeRb = activeObject.GetComponent<Rigidbody>();
            if (activeRb == null)
            {
                // Falls back to the first rigidbody among the children when the model's root has
                // none.
                activeRb = activeObject.GetComponentInChildren<Rigidbody>();
            }
            destroyedRb = destroyedObject.GetComponent<Rigidbody>();
            if (destroyedRb == null)
            {
                destroyedRb = destroyedObject.GetComponentInChildren<Rigidbody>();
            }

            launcher = destroyedObject.GetComponent<DebrisLaunch>();

            generalAudio = this.GetComponentInChildren<AudioSource>();
            if (generalAudio != null)
            {
                Singleton<VolumeController>.Instance.RegisterVolumeController(new VolumeController.SetVolumeDelegate(SetVolume));
            }
        }

        void OnDestroy()
        {
            // A new delegate for the same method and instance compares equal to the one registered
            // in Awake.
            Singleton<VolumeController>.Instance.RemoveVolumeController(new VolumeController.SetVolumeDelegate(SetVolume));
        }

        public void SetVolume(float sfxVolume, float musicVolume)
        {
            generalAudio.volume = sfxVolume;
        }

        public void OnEnable()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            if (activeObject != null)
            {
                if (!activeObject.activeSelf)
                {
                    activeObject.SetActive(true);
                }

                if (activeRb != null)
                {
                    activeRb.velocity = Vector3.zero;
                    activeRb.angularVelocity = Vector3.zero;
                    // When the rigidbody sits on a child, this snaps the child to its parent's
                    // origin; when it sits on activeObject itself, the next lines override the
                    // zero pose with the recorded one.
                    activeRb.transform.localPosition = Vector3.zero;
                    activeRb.transform.localRotation = Quaternion.identity;
                }

                activeObject.transform.localPosition = origPos;
                activeObject.transform.localRotation = origRot;
            }

            if (destroyedObject != null)
            {
                if (destroyedObject.activeSelf)
                {
                    destroyedObject.SetActive(false);
                }
            }
        }

        public virtual void Break(Transform breaker)
        {
            // A non-breakable obstacle ignores the call and its broken flag stays as it was.
            if (!breakable)
            { return; }

            if (activeObject != null)
            {
                activeObject.SetActive(false);
            }
            if (destroyedObject != null)
            {
                // On a repeat break the debris rigidbody is stopped and re-centred before the
                // broken model is shown again.
                if (broken)
                {
                    if (destroyedRb != null)
                    {
                        destroyedRb.velocity = Vector3.zero;
                        destroyedRb.angularVelocity = Vector3.zero;
                        destroyedRb.transform.localPosition = Vector3.zero;
                        destroyedRb.transform.localRotation = Quaternion.identity;
                    }
                }

                destroyedObject.SetActive(true);

                launcher = destroyedObject.GetComponent<DebrisLaunch>();
                if (launcher != null)
                {
                    if (broken)
                    {
                        // Reset puts the pieces back at the poses recorded on the first launch
                        // before they are thrown again.
                        launcher.Reset();
                    }

                    launcher.Launch(breaker.transform);
                }
            }

            // Initialize never clears this flag, so every later break of this instance takes the
            // reset path.
            broken = true;
        }

        public void OnHit()
        {
            // Unlike Break, this ignores breakable, leaves the intact model active, never resets
            // the debris and launches away from PlayerController.instance.
            if (destroyedObject != null)
            {
                destroyedObject.SetActive(true);

                launcher = destroyedObject.GetComponent<DebrisLaunch>();
                if (launcher != null)
                {
                    launcher.Launch(PlayerController.instance.transform);
                }
            }
        }
    }
}
