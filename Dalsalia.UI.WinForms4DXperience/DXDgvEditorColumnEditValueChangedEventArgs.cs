/*
 * An event-data type with no members, so handlers learn only that the event occurred.
 */
using System;

namespace Dalsalia.UI.WinForms4DXperience
{
    public class DXDgvEditorColumnEditValueChangedEventArgs : EventArgs
    {
    }
}
