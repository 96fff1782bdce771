/*
 * The constructor hands its QuantityEventType to the GameEventWithType base and keeps the
 * QuantityFacade that raised the event in Source.
 */
namespace Common.EventManagement {
  
  using Common.UI.Elements;
  
  public class QuantityEvent : GameEventWithType<QuantityEventType> {
    
    public QuantityFacade Source;
    
    
    public QuantityEvent(QuantityEventType type, QuantityFacade source) : 
        base(type) {
      this.Source = source;
    }
  }
}
