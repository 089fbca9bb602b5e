/*
 * Draws a path segment in steps of dashLength, waiting stepDelay before each step, then starts the
 * next link of the chain. Each NextDash call either snaps the segment to full length and finishes,
 * or plays a sequence that waits, extends by one dash and calls NextDash again when it completes.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class AnimateInPath : AnimateIn {

    public MissionPathSegment segment;
    public int dashLength;
    public float stepDelay;
	
    public override void PrepareAnimation() {
        base.PrepareAnimation();
        gameObject.SetActive(false);
    }

    public override void StartAnimating() {
        gameObject.SetActive(true);
        // Starts empty so a replay redraws the whole segment.
        segment.SetSegmentLength(0);
        NextDash();
    }

    public void NextDash() {
        //Which is greater pathlength vs dashLength?
        if (segment.CurrentSegmentLength() + dashLength >= segment.TotalSegmentLength()) {
            segment.SetSegmentLength(segment.TotalSegmentLength());
            DoneAnimating();
        }
        else {
            SequenceParms sequence = new SequenceParms().OnComplete(NextDash);
            Sequence myLoop = new Sequence(sequence);

            myLoop.AppendInterval(stepDelay);
            myLoop.AppendCallback(ExtendLine);
            myLoop.Play();
        }
    }

    private void ExtendLine() {
        segment.SetSegmentLength(segment.CurrentSegmentLength() + dashLength);
    }
}
