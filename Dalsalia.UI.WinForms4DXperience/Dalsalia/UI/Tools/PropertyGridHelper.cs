/*
 * Uses reflection to change a non-public instance field of an attribute of type T attached to a
 * named property, so that attribute's setting changes at run time. One overload works on a
 * PropertyGrid's SelectedObject and then refreshes the grid, and the other works on any object.
 */
using System;
using System.Reflection;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dalsalia.UI.Tools
{
    public class PropertyGridHelper
    {
        public static void SetPropertyValue<T>(PropertyGrid grid,string name,string field,object value)
        {
            Dalsalia.GTException.ExceptionHelper.TrueThrow<System.ArgumentException>(grid.SelectedObject == null, "指定的PropertyGrid对象不包含{0}对象", new object[] { "SelectObject" });
            // TypeDescriptor.GetProperties(...)[name] returns null for an unknown property name,
            // and GetField returns null for an unknown field name, so either mistake ends in a
            // NullReferenceException.
            AttributeCollection attrs = TypeDescriptor.GetProperties(grid.SelectedObject)[name].Attributes;
            // attrs[typeof(T)] gives the T attribute of that property. The field is looked up
            // among the non-public instance fields of T.
            typeof(T).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.CreateInstance).SetValue(attrs[typeof(T)], value);
            // Redraws the grid so it shows the changed attribute.
            grid.Refresh();
        }
        /// <summary>
        /// Same steps as the grid overload, but with no grid to refresh.
        /// </summary>
        public static void SetPropertyValue<T>(Object graph, string name, string field, object value)
        {
            Dalsalia.GTException.ExceptionHelper.TrueThrow<System.ArgumentException>(graph == null, "指定的对象{0}不能为空", new object[] { graph });
            AttributeCollection attrs = TypeDescriptor.GetProperties(graph)[name].Attributes;
            typeof(T).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.CreateInstance).SetValue(attrs[typeof(T)], value);
        }
    }
}
