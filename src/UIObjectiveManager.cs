/*
 * Fills the HUD objective panel. SetObjectiveElements sets the label text for an objective type
 * and decides which count widgets appear. The setters then add totals and progress, and
 * ShowObjectiveComplete swaps the counts for an animated star. The level-score and survive-limit
 * setters append to the text SetObjectiveElements wrote.
 */
using UnityEngine;

public class UIObjectiveManager : MonoBehaviour {

    public UISprite star;
    public UILabel objectiveIntroText;
    public UILabel objectiveText;
    public UILabel objectiveProgress;
    public UILabel objectiveTotal;
    public UILabel objectiveSlashText;

    public void SetIntroObjectiveText(string objectiveText){
        objectiveIntroText.text = objectiveText;
    }

    public void SetObjectiveElements(ThriftProtocol.ObjectiveType type){
        switch (type)
        {
            case ThriftProtocol.ObjectiveType.MeleeKills:
                // Counted objectives show the progress, slash and total widgets and keep the label
                // to one line.
                SetObjectiveProgressCountActive(true);
                objectiveText.text = "MELEE KILLS";
                break;
            case ThriftProtocol.ObjectiveType.RangedKills:
                SetObjectiveProgressCountActive(true);
                objectiveText.text = "RANGED KILLS";
                break;
            case ThriftProtocol.ObjectiveType.TotalKills:
                SetObjectiveProgressCountActive(true);
                objectiveText.text = "KILLS";
                break;
            case ThriftProtocol.ObjectiveType.LevelScore:
                // maxLineCount 0 lifts NGUI's line cap so the score that SetLevelScoreTotalText
                // puts on a new line can show.
                objectiveText.maxLineCount = 0;
                objectiveText.text = "TARGET SCORE";
                break;
            case ThriftProtocol.ObjectiveType.SparksCollected:
                SetObjectiveProgressCountActive(true);
                objectiveText.text = "ENERGON PACKS";
                break;
            case ThriftProtocol.ObjectiveType.Survive:
                // Survive types change only the text; the count widgets and line limit keep their
                // previous state.
                objectiveText.text = "SURVIVE";
                break;
			case ThriftProtocol.ObjectiveType.SurviveLimit:
				objectiveText.text = "SURVIVE WITH ";
				break;
            default:
                // Unmatched types leave the label text unchanged.
                Debug.LogError("No icon matches objective type "+type);
                break;
        }
    }
    
    void SetObjectiveProgressCountActive(bool state){
        objectiveProgress.gameObject.SetActive(state);
        objectiveTotal.gameObject.SetActive(state);
        objectiveSlashText.gameObject.SetActive(state);
		// Every toggle, including hiding on completion, also resets the label to a single line.
		objectiveText.maxLineCount = 1;
    }
    

    public void SetObjectiveTotalText(int total){
        objectiveTotal.text = total.ToString();
    }

    public void UpdateObjectiveProgressCount(int newProgress){
        // The scale tween restarts on each update so the number pulses whenever it changes.
        var tweenScale = objectiveProgress.GetComponent<TweenScale>();
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();
        objectiveProgress.text = newProgress.ToString();
    }
	
	public void SetLevelScoreTotalText(int total){
		// Example: "TARGET SCORE" with 5000 becomes "TARGET SCORE\n5000".
		objectiveText.text = objectiveText.text + "\n" + total.ToString();
	}
    
	public void SetSurviveLimitText(int total){
		// Example: "SURVIVE WITH " with 50 becomes "SURVIVE WITH 50% HP".
		objectiveText.text = objectiveText.text + total.ToString() + "% HP";
	}
	
    public void ShowObjectiveComplete(){
        SetObjectiveProgressCountActive(false);
        star.gameObject.SetActive(true);
        var tweenScale = star.GetComponent<TweenScale>();
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();
        objectiveText.text = "Complete!";
    }

    public void Hide()
    {
        // Only the objective text and intro text are hidden; the count widgets and star keep their
        // state.
        objectiveText.gameObject.SetActive(false);
        objectiveIntroText.gameObject.SetActive(false);
    }
}
