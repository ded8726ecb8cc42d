using UnityEngine;

/// <summary>
/// Shortcuts on components that hand on to Transition, AlvaBex and Pool.
/// </summary>
public static class ComponentExtension
{
    /// <summary>
    /// Transition.Pop with no label: every active IPoppable on the component's object and below it
    /// pops.
    /// </summary>
    public static void Pop(this Component component)
    {
        Transition.Pop(component);
    }

    public static void Unpop(this Component component)
    {
        Transition.Unpop(component);
    }

    /// <summary>
    /// Keeps a set reference, else finds the first active object of the type in the scene; meant
    /// for `field = field.FindObjectIfNull();`.
    /// </summary>
    public static T FindObjectIfNull<T>(this T obj) where T : MonoBehaviour
    {
        return AlvaBex.FindObjectIfNull(obj);
    }

    /// <summary>
    /// A pooled clone of original, placed under this transform.
    /// </summary>
    public static T get<T>(this Transform parent, T original) where T : Component
    {
        return Pool.get<T>(parent, original);
    }
}
