/*
 * Reads, writes and checks public instance properties of an object by name through reflection. A
 * null object, an empty name or a missing property counts as absent and raises no error.
 */
using System.Reflection;

namespace Dalsalia.GTRuntime
{
    /// <summary>运行时反射助手
    /// </summary>
    public static class RuntimeHelper
    {
        private static PropertyInfo GetProperty(object obj, string propertyName)
        {
            // Lookup is case-sensitive and covers only public instance properties, including
            // inherited ones.
            return obj == null || string.IsNullOrEmpty(propertyName) ? null : obj.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
        }

        /// <summary>对象是否有该公共属性
        /// </summary>
        public static bool ObjectIsHaveProperty(object obj, string propertyName)
        {
            return GetProperty(obj, propertyName) != null;
        }

        /// <summary>读取属性值，无此属性时返回null
        /// </summary>
        public static object ObjectGetPropertyValue(object obj, string propertyName)
        {
            PropertyInfo pi = GetProperty(obj, propertyName);
            // A null return can mean either that the property is missing or that its value is
            // null.
            return pi == null ? null : pi.GetValue(obj, null);
        }

        /// <summary>设置属性值（不做类型转换）
        /// </summary>
        public static void ObjectSetPropertyValue(object obj, string propertyName, object value)
        {
            PropertyInfo pi = GetProperty(obj, propertyName);
            if (pi != null)
            {
                // The value must already match the property type, or SetValue throws
                // ArgumentException; a missing property is silently skipped.
                pi.SetValue(obj, value, null);
            }
        }
    }
}
