// Working replacement for NGUI's PropertyReference (Unity UI plug-in): a reference to a component's field or property; the callers name the type only.
public class PropertyReference
{
}
