/*
 * Carries a row index and a context-menu operation to event handlers; both are set once by the
 * constructor and exposed only through read-only properties.
 */
using System;

namespace Dalsalia.UI.WinForms4DXperience
{
    public class DXDgvEditorCmsMenuOperationEventArgs : EventArgs
    {
        private int mRowIndex;
        private DXDgvEditorCmsMenuOperations mOperation;

        public int RowIndex
        {
            get { return mRowIndex; }
        }

        public DXDgvEditorCmsMenuOperations Operation
        {
            get { return mOperation; }
        }

        /// <summary>
        /// The row index is stored as given, with no range check.
        /// </summary>
        public DXDgvEditorCmsMenuOperationEventArgs(int rowIndex, DXDgvEditorCmsMenuOperations operation)
        {
            mRowIndex = rowIndex;
            mOperation = operation;
        }
    }
}
