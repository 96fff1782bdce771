/*
 * Event payload that carries the PageNavBehaviour that raised it and an integer Index; the
 * constructor assigns both.
 */
namespace Common.EventManagement {
  
  using Common.UI.Elements;
  
  public class PageNavEvent : GameEvent {
    
    public PageNavBehaviour Source;
    
    public int Index;
    
    
    public PageNavEvent(PageNavBehaviour source, int index) {
      this.Source = source;
      this.Index = index;
    }
  }
}
