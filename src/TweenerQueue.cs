/*
 * Plays its UITweeners one after another in a loop, restarting from the first each time the
 * component is enabled.
 */
using UnityEngine;

public class TweenerQueue : MonoBehaviour {
    public UITweener[] elements;

    private UITweener currentTween;
    private int index = -1;

    private void Awake()
    {
		for(int i=0; i<elements.Length; i++) {
            // Registers this component on every tween's onFinished under a method name taken from
            // the string table.
            Game.Util.EventUtil.AddDelegate(elements[i].onFinished, this, Helpers.StringTable.GetString2(115490));
        }
    }
    
    private void OnEnable() {
        index = -1;
        TriggerNext();
    }

    private void OnDisable() {
		for(int i=0; i<elements.Length; i++) {
            elements[i].enabled = false;
        }
        // Rewinding the first tween readies the queue for the next OnEnable.
        elements[0].ResetToBeginning();
    }

    private void TriggerNext() {
		index++;
        // Wraps after the last element; with three tweens the order is 0, 1, 2, 0.
        if (index >= elements.Length) index = 0;
        currentTween = elements[index];
        currentTween.ResetToBeginning();
        currentTween.PlayForward();
    }
}
