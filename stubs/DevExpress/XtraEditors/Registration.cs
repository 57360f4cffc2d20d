// Stands in for part of the DevExpress WinForms suite: input masks (DevExpress.XtraEditors.Mask) and the registry of
// custom editors (.Registrator, .Drawing, .ViewInfo), kept as plain stored values.
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, Numeric }

    public partial class MaskProperties
    {
        public bool BeepOnError { get; set; }
        /// <summary>
        /// In DevExpress, EditMask with MaskType limits what may be typed, UseMaskAsDisplayFormat
        /// also formats the shown text, and BeepOnError sounds on a rejected key. In this stub
        /// these are plain properties with no such logic.
        /// </summary>
        public string EditMask { get; set; }
        public MaskType MaskType { get; set; }
        public bool UseMaskAsDisplayFormat { get; set; }
    }
}

namespace DevExpress.XtraEditors.Drawing
{
    public partial class BaseEditPainter { }

    public partial class ButtonEditPainter : BaseEditPainter { }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    public partial class PopupContainerEditViewInfo { }
}

namespace DevExpress.XtraEditors.Registrator
{
    [AttributeUsage(AttributeTargets.Class)]
    public partial class UserRepositoryItemAttribute : Attribute
    {
        public UserRepositoryItemAttribute(string registrationMethodName) { }
    }

    public partial class EditorClassInfo
    {
        /// <summary>
        /// Every argument is dropped in this stub. DevExpress's EditorClassInfo keeps the name, the
        /// editor, properties and view-info types, the painter and the image it is given.
        /// </summary>
        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType,
            Drawing.BaseEditPainter painter, bool designTimeVisible, Image image, Type accessibleType)
        {
        }
    }

    public partial class EditorClassInfoCollection : Collection<EditorClassInfo> { }

    /// <summary>The custom editors registered; nothing reads them here.</summary>
    public partial class EditorRegistrationInfo
    {
        private static readonly EditorRegistrationInfo mDefault = new EditorRegistrationInfo();
        private readonly EditorClassInfoCollection mEditors = new EditorClassInfoCollection();

        public static EditorRegistrationInfo Default { get { return mDefault; } }
        public EditorClassInfoCollection Editors { get { return mEditors; } }
    }
}
