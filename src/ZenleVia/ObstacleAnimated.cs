/*
 * An obstacle whose child Animation plays an idle clip after each reset and crossfades to animName
 * when the path triggers it at triggerDistance. Breaking can optionally stop the animation.
 */
using UnityEngine;

namespace ZenleVia
{
    public class ObstacleAnimated : Obstacle, IPathTriggerable
    {
        Animation thisAnimation;

        public string animIdle;
        public string animName;
        public float triggerDistance;
        public bool stopAnimationOnBreak;

        // Use this for initialization
        public override void Initialize()
        {
            base.Initialize();

            // The Animation is looked up once, on whichever Initialize call comes first, possibly
            // the one from OnEnable. That call also sets animName to play once on layer 0, and
            // later resets reuse the cached reference.
            if (thisAnimation == null)
            {
                thisAnimation = transform.GetComponentInChildren<Animation>();
                thisAnimation[animName].wrapMode = WrapMode.Once;
                thisAnimation[animName].layer = 0;
            }

            //reset everything to starting position
            thisAnimation.Stop();
            // Snapping the animated transform to its parent's origin makes each reuse start from
            // the rest pose.
            thisAnimation.transform.localPosition = Vector3.zero;
            thisAnimation.transform.localRotation = Quaternion.identity;
            thisAnimation.Play(animIdle);
        }

        public void animate()
        {
            thisAnimation.CrossFade(animName);
        }

        public float TriggerDistance()
        {
            return triggerDistance;
        }

        public void PathTrigger()
        {
            animate();
        }

        public override void Break(Transform breaker)
        {
            base.Break(breaker);
            if (stopAnimationOnBreak)
            {
                thisAnimation.Stop();
            }
        }
    }
}
