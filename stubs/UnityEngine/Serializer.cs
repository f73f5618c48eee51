// Stand-in for Unity's engine: what Unity's serializer does to a new component. Public and
// [SerializeField] string fields start as "" and array fields as empty arrays, unless the field has
// an initializer.
using System;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serializer
    {
        internal static void SetDefaults(Component c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.GetValue(c) != null) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(c, "");
                    else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
            }
        }
    }
}
