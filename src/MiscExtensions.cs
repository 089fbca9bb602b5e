/*
 * Extension helpers that set particle emission and child activation across a hierarchy, fade or
 * set NGUI widget alpha under a transform, test whether a camera's viewport rect shows on screen,
 * and join arrays for logs.
 */
using UnityEngine;
using Holoville.HOTween;

public static class MiscExtensions
{
    public static void SetEmission( this ParticleSystem particles, bool state ) {
        // GetComponentsInChildren includes the object's own ParticleSystem, so it is set inside
        // the loop as well as after it.
        var renderers = particles.GetComponentsInChildren<ParticleSystem>();
        foreach ( var r in renderers ) {
            r.enableEmission = state;
        }
        particles.enableEmission = state;
    }

    public static void SetWidgetAlpha( this Transform parent, float alpha ) {
        const float transitionTime = 0.4f;
        Sequence s = new Sequence();
        foreach ( var widget in parent.GetComponentsInChildren<UIWidget>() ) {
            // Every tween is inserted at time 0, so all widgets fade together over 0.4 seconds.
            s.Insert( 0f, HOTween.To( widget, transitionTime, new TweenParms().Prop( "alpha", alpha ) ) );
        }
        s.Play();
    }

    public static void SetWidgetAlphaImmediate( this Transform parent, float alpha ) {
        foreach ( var widget in parent.GetComponentsInChildren<UIWidget>() ) {
            widget.alpha = alpha;
        }
    }

    /// <summary>
    /// The rect is in normalized 0–1 viewport units, and the camera counts as off screen when the
    /// rect lies fully left, below, right or above the screen, or is 0.01 or less wide or tall. For
    /// example, x = -0.5 and width = 0.5 give 0, so the method returns false.
    /// </summary>
    public static bool IsOnScreen( this Camera camera ) {
        if ( camera.rect.x + camera.rect.width <= 0f )
            return false;
        if ( camera.rect.y + camera.rect.height <= 0f )
            return false;
        if ( camera.rect.x >= 1f )
            return false;
        if ( camera.rect.y >= 1f )
            return false;
        if ( camera.rect.width <= 0.01 )
            return false;
        if ( camera.rect.height <= 0.01 )
            return false;
        return true;
    }

    /// <summary>
    /// Turns every object below this one on or off; this object keeps its own state.
    /// </summary>
    public static void SetChildrenActiveRecursively( this GameObject parent, bool state ) {
        // Recursion reaches every depth, so each descendant ends up in the same state.
        foreach ( Transform child in parent.transform ) {
            child.gameObject.SetActive( state );
            child.gameObject.SetChildrenActiveRecursively( state );
        }
    }

    /// <summary>
    /// The elements joined for a log line, e.g. "[a, 3]".
    /// </summary>
    public static string ToNiceString( this object[] items ) {
        return "[" + string.Join( ", ", items ) + "]";
    }
}
