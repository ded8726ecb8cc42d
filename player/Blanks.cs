// Blank placeholders for what a scene file would hold: widgets, sprites, fonts, clips and curves.
// There is no art and no rendering here; each reference a script reads gets a plain object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Player
{
    public static class Blanks
    {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        const int MaxDepth = 4;

        static int depth;

        /// <summary>
        /// The simulation's parts are scene objects of their own, found by the scripts that need
        /// them, never widgets.
        /// </summary>
        static readonly Type[] Systems = { typeof(GameSimulation), typeof(GameState), typeof(GameScoring) };

        /// <summary>
        /// A UI object under parent, as every object of these scenes is.
        /// </summary>
        public static GameObject Object(string name, Transform parent)
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            if (parent != null)
                go.transform.SetParent(parent);
            return go;
        }

        public static T Add<T>(string name, Transform parent) where T : Component
        {
            return Fill(Object(name, parent).AddComponent<T>());
        }

        /// <summary>
        /// Every null serialised reference of the component gets a blank: a widget becomes a child
        /// named after the field, an asset a new blank one, and a widget script of the game's (not
        /// a singleton) is added the same way and filled in turn. Fields named in keepEmpty are state
        /// that the scene leaves empty. Empty curves become linear 0..1.
        /// Lists and arrays keep their sizes; their empty slots are filled.
        /// </summary>
        public static T Fill<T>(T component, params string[] keepEmpty) where T : Component
        {
            foreach (FieldInfo field in SerializedFields(component))
            {
                if (Array.IndexOf(keepEmpty, field.Name) >= 0)
                    continue;

                object value = field.GetValue(component);
                if (field.FieldType == typeof(AnimationCurve))
                {
                    var curve = (AnimationCurve)value;
                    if (curve != null && curve.keys.Length == 0)
                        curve.keys = AnimationCurve.Linear(0f, 0f, 1f, 1f).keys;
                }
                else if (field.FieldType.IsArray)
                {
                    var array = (Array)value;
                    for (int i = 0; array != null && i < array.Length; i++)
                        if (IsNull(array.GetValue(i)))
                            array.SetValue(Make(field.FieldType.GetElementType(), field.Name + i, component.transform), i);
                }
                else if (value is IList && field.FieldType.IsGenericType)
                {
                    var list = (IList)value;
                    for (int i = 0; i < list.Count; i++)
                        if (IsNull(list[i]))
                            list[i] = Make(field.FieldType.GetGenericArguments()[0], field.Name + i, component.transform);
                }
                else if (IsNull(value))
                {
                    object blank = Make(field.FieldType, field.Name, component.transform);
                    if (blank != null)
                        field.SetValue(component, blank);
                }
            }
            return component;
        }

        /// <summary>
        /// The fields a scene file would hold for the script: public or [SerializeField], not
        /// static, readonly or [NonSerialized], its own and its bases' up to MonoBehaviour.
        /// </summary>
        public static IEnumerable<FieldInfo> SerializedFields(Component component)
        {
            for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Declared))
                {
                    if (field.IsStatic || field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                        yield return field;
                }
            }
        }

        static bool IsNull(object value)
        {
            var unityObject = value as UnityEngine.Object;
            return value == null || (unityObject is UnityEngine.Object && unityObject == null);
        }

        static object Make(Type type, string name, Transform parent)
        {
            if (type == typeof(GameObject))
                return Object(name, parent);
            if (type == typeof(Transform) || type == typeof(RectTransform))
                return Object(name, parent).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || typeof(InternalSingletonBaseMethodsBehaviour).IsAssignableFrom(type) || Array.IndexOf(Systems, type) >= 0)
                    return null;
                if (type.Assembly != typeof(GameObject).Assembly && depth >= MaxDepth)
                    return null;
                Component widget = Object(name, parent).AddComponent(type);
                if (type.Assembly == typeof(GameObject).Assembly)
                    return widget;
                depth++;
                try
                {
                    return Fill(widget);
                }
                finally
                {
                    depth--;
                }
            }
            if (typeof(UnityEngine.Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                return Activator.CreateInstance(type);
            return null;
        }
    }
}
