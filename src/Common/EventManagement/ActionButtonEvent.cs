/*
 * Event payload that pairs the ActionButton that raised it with an integer ID; the constructor
 * sets both public fields.
 */
namespace Common.EventManagement {
  
  using Common.UI.Elements;
  
  public class ActionButtonEvent : GameEvent {
    
    public int ID;
    public ActionButton Source;
    
    
    public ActionButtonEvent(ActionButton source, int id) {
      this.Source = source;
      this.ID = id;
    }
  }
}
