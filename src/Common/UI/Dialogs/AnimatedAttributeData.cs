/*
 * Shows an attribute value that can count from its earlier value up to the new one over one second
 * of unscaled time, and can show a record marker when the new value beats a stored old value.
 * SetData captures the current value before the base class takes the new attribute, and
 * UpdateLabels writes that start value and rewinds the timer. Nothing moves until StartAnim sets
 * startNow; Update then eases the label along the curve and updates the marker when the run ends.
 * Without animation, SetOldValue updates the marker at once.
 */
using Common.Hero;
using Common.Util;
using UnityEngine;

namespace Common.UI.Dialogs {
  public class AnimatedAttributeData : AttributeData {

    public bool animate;
    public bool startNow;
    public AnimationCurve curve;
    public bool isDuration;
    /// <summary>
    /// Seconds elapsed in the current run; reset to 0 by RestartAnimation.
    /// </summary>
    private float currTimer = 0;
    private float startValue = 0;
    public GameObject recordGO;
    /// <summary>
    /// Length of one run in seconds.
    /// </summary>
    float timeToRun = 1.0f;
    /// <summary>
    /// -1 means no old value was given, which keeps the record marker off.
    /// </summary>
    float oldValue = -1f;

    void Awake() {
      SetRecordState(false);
    }

    public void SetOldValue(float old) {
      oldValue = old;

      if(!animate) {
        UpdateRecordState();
      }
    }

    public override void SetData(FormattedAttributeBase att) {
      // Read before calling base.SetData, so it holds the previous attribute's value, or 0 when
      // there was none.
      this.startValue = attribute == null ? 0 : attribute.Value;
      base.SetData(att);
    }

    protected override void UpdateLabels() {
      if(animate) {
        UpdateValueLabel(Mathf.FloorToInt(startValue));
      }

      base.UpdateLabels();

      if(animate) {
        RestartAnimation();
      }
    }

    protected override void UpdateValueLabel() {
      if(!animate) {
        base.UpdateValueLabel();
      }
    }

    void UpdateValueLabel(int value) {
      if(valueLabel != null) {
        valueLabel.text = isDuration ? TextUtil.FormatSeconds(value) : TextUtil.FormatInteger(value);
      }
    }

    void RestartAnimation() {
      // This makes Update start playing the animation.
      currTimer = 0;
    }

    void Update() {
      if(animate) {
        if(startNow && timeToRun > currTimer) {
          currTimer += Time.unscaledDeltaTime;
          var percent = currTimer / timeToRun;

          // Example: start 10, target 20 gives diff 10.01; at percent 0.5 with a curve value of
          // 0.5 the label shows round(15.005) = 15.
          var diff = attribute.Value - startValue + 0.01;
          var value = Mathf.RoundToInt(startValue + (float)(diff * curve.Evaluate(percent)));

          UpdateValueLabel(value);
          // The run is over: startNow is cleared so a later StartAnim can replay it, and the
          // marker is judged now that the final value shows.
          if(currTimer >= timeToRun) {
            startNow = false;
            UpdateRecordState();
          }
        }
      }
    }

    /**
     * This function updates the state of the record GO and enables/disables it depending on
     * the values stored in old and new value
    **/
    private void UpdateRecordState() {
      bool isRecord = false;
      // Record only when an old value was set and is strictly below the new value, e.g. old 12,
      // new 15.
      if(oldValue != -1f) {
        if(recordGO != null) {
          isRecord = oldValue < attribute.Value;
        }
      }

      SetRecordState(isRecord);
    }

    private void SetRecordState(bool isRecord) {
      if(recordGO != null) {
        recordGO.SetActive(isRecord);
      }
    }

    public void StartAnim() {
      startNow = true;
    }
  }
}
