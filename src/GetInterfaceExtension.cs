/*
 * Extension methods that find components implementing a type A, usually an interface, on a
 * MonoBehaviour's or GameObject's object. Each one fetches every Component and keeps those
 * castable to A with OfType. The single-result forms return the first match in component order, or
 * null when none matches. The InChildren forms search the object and its descendants.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;


public static class GetInterfaceExtension
{
    public static A GetInterface<A>(this MonoBehaviour component) where A : class
    {
        return component.GetComponents<Component>().OfType<A>().FirstOrDefault();
    }

    public static A GetInterface<A>(this GameObject obj) where A : class
    {
        return obj.GetComponents<Component>().OfType<A>().FirstOrDefault();
    }

    public static IEnumerable<A> GetInterfaces<A>(this MonoBehaviour component) where A : class
    {
        // The component array is fetched now, but OfType filters it lazily as the sequence is
        // enumerated.
        return component.GetComponents<Component>().OfType<A>();
    }

    public static IEnumerable<A> GetInterfaces<A>(this GameObject obj) where A : class
    {
        return obj.GetComponents<Component>().OfType<A>();
    }

    public static A GetInterfaceInChildren<A>(this MonoBehaviour component) where A : class
    {
        // GetComponentsInChildren includes the object itself and by default skips inactive
        // children.
        return component.GetComponentsInChildren<Component>().OfType<A>().FirstOrDefault();
    }

    public static A GetInterfaceInChildren<A>(this GameObject obj) where A : class
    {
        return obj.GetComponentsInChildren<Component>().OfType<A>().FirstOrDefault();
    }

    public static IEnumerable<A> GetInterfacesInChildren<A>(this MonoBehaviour component) where A : class
    {
        return component.GetComponentsInChildren<Component>().OfType<A>();
    }

    public static IEnumerable<A> GetInterfacesInChildren<A>(this GameObject obj) where A : class
    {
        return obj.GetComponentsInChildren<Component>().OfType<A>();
    }
}
