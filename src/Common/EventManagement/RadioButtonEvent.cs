/*
 * Event payload that carries the RadioButtonGroup that raised it and an AbstractRadioButton, so a
 * handler gets both the group and the button from one event.
 */
namespace Common.EventManagement {
  
  using Common.UI.Elements;
  
  public class RadioButtonEvent : GameEvent {
    
    public RadioButtonGroup Source;
    
    public AbstractRadioButton RadioButton;
    
    
    public RadioButtonEvent(RadioButtonGroup source, AbstractRadioButton radioButton) {
      this.Source = source;
      this.RadioButton = radioButton;
    }
  }
}
