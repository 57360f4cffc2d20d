/*
 * Holds three small value carriers used by the grid viewer: a conditional-format rule, event data
 * that hands over a saved layout as text, and the definition of a computed column placed after a
 * real one. All three are read-only after construction except DXDgvViewerFormatCondition.IsUsed.
 * The caller picks a constructor to choose which fields are set, and the rest keep their field
 * initializers.
 */
using System;
using System.Text;
using System.Data;
using System.Drawing;
using DevExpress.XtraGrid;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using System.IO;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// Describes one coloring rule. The constructor used decides whether the rule is an expression
    /// or a column condition, and whether it colors the whole row (IsApplyToRow) or only
    /// ColumnName. Fields left unset keep their initializers: for expression rules, Condition stays
    /// Equal and ColumnName stays empty.
    /// </summary>
    public class DXDgvViewerFormatCondition
    {
        /// <summary>
        /// The only writable state, so a caller can mark a rule as used without rebuilding it.
        /// </summary>
        private bool mIsUsed = false;
        public bool IsUsed
        {
            get { return mIsUsed; }
            set { mIsUsed = value; ; }
        }
        private DXDgvViewerFormatConditionUserFor mUserFor = DXDgvViewerFormatConditionUserFor.WhenTheComboxTextIsIN;
        public DXDgvViewerFormatConditionUserFor UserFor
        {
            get { return mUserFor; }
        }
        private string mColumnName = String.Empty;
        public string ColumnName
        {
            get { return mColumnName; }
        }
        private DevExpress.XtraGrid.FormatConditionEnum mCondition = FormatConditionEnum.Equal;
        public DevExpress.XtraGrid.FormatConditionEnum Condition
        {
            get { return mCondition; }
        }
        private string mExpression = string.Empty;
        public string Expression
        {
            get { return mExpression; }
        }
        private object mValue1;
        public object Value1
        {
            get { return mValue1; }
        }
        private object mValue2;
        public object Value2
        {
            get { return mValue2; }
        }
        private Color mDisplayColor = Color.Empty;
        public Color DisplayColor
        {
            get { return mDisplayColor; }
        }
        private bool mIsApplyToRow = true;
        public bool IsApplyToRow
        {
            get { return mIsApplyToRow; }
        }
        /// <summary>
        /// Row-wide expression rule: ColumnName stays empty and Condition stays Equal, so only
        /// Expression and DisplayColor carry meaning.
        /// </summary>
        public DXDgvViewerFormatCondition(DXDgvViewerFormatConditionUserFor userFor, string expression, Color displayColor)
        {
            mUserFor = userFor;
            mExpression = expression;
            mDisplayColor = displayColor;
            mIsApplyToRow = true;
        }
        /// <summary>
        /// Same kind of expression rule, but IsApplyToRow is false, so the color targets the named
        /// column only.
        /// </summary>
        public DXDgvViewerFormatCondition(DXDgvViewerFormatConditionUserFor userFor, string columnName, string expression, Color displayColor)
        {
            mUserFor = userFor;
            mColumnName = columnName;
            mExpression = expression;
            mDisplayColor = displayColor;
            mIsApplyToRow = false;
        }
        /// <summary>
        /// Value-comparison rule. Value1 and Value2 are stored as given (for example Between with
        /// 10 and 20), and Expression stays empty.
        /// </summary>
        public DXDgvViewerFormatCondition(DXDgvViewerFormatConditionUserFor userFor, string columnName, DevExpress.XtraGrid.FormatConditionEnum condition, object value1, object value2, Color displayColor, bool isApplyToRow)
        {
            mUserFor = userFor;
            mColumnName = columnName;
            mCondition = condition;
            mValue1 = value1;
            mValue2 = value2;
            mDisplayColor = displayColor;
            mIsApplyToRow = isApplyToRow;
        }
        /// <summary>
        /// Expression-only rule: DisplayColor remains Color.Empty, so the rule itself carries no
        /// color.
        /// </summary>
        public DXDgvViewerFormatCondition(DXDgvViewerFormatConditionUserFor useFor,string expression)
        {
            mUserFor = useFor;
            mExpression = expression;
            mIsApplyToRow = true;
        }
       
    }

    /// <summary>
    /// Passes an exported grid layout to handlers as a stream and decodes it to text on first
    /// request.
    /// </summary>
    public class DXDgvViewerLayoutExportEventArgs:EventArgs
    {
        /// <summary>
        /// Set after the first read of LayoutString, so the UTF-8 decoding happens at most once per
        /// instance.
        /// </summary>
        private bool mHasWrited = false;
        private MemoryStream mStream;
        private string mLayoutString;
        public string LayoutString
        {
            get
            {
                if (mHasWrited == false)
                {
                    if (mStream != null)
                    {
                        // A failing decode is swallowed. mLayoutString then stays null, and
                        // because the flag is still set below, every later read returns null
                        // instead of retrying.
                        try
                        {
                            mLayoutString = Encoding.UTF8.GetString(mStream.ToArray());
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        // No stream yields an empty layout string rather than null.
                        mLayoutString = string.Empty;
                    }
                    mHasWrited = true;
                }

                return mLayoutString;
            }
        }

        public DXDgvViewerLayoutExportEventArgs(MemoryStream stream)
        {
            mStream = stream;
        }

    }

    /// <summary>
    /// Definition of a calculated column inserted after DisplayAfterRealColumn. No constructor sets
    /// ColumnType or DisplayFormatType, so every instance is Decimal with Numeric formatting.
    /// </summary>
    public class DXDgvViewerUnboundColumn
    {
        private string mDisplayAfterRealColumn = string.Empty;
        public string DisplayAfterRealColumn
        {
            get { return mDisplayAfterRealColumn; }
        }

        private string mName = string.Empty;
        public string Name
        {
            get { return mName; }
        }

        private UnboundColumnType mColumnType = UnboundColumnType.Decimal;
        public UnboundColumnType ColumnType
        {
            get { return mColumnType; }
        }

        private string mExpression = string.Empty;
        public string Expression
        {
            get { return mExpression; }
        }

        private DevExpress.Utils.FormatType mDisplayFormatType = DevExpress.Utils.FormatType.Numeric;
        public DevExpress.Utils.FormatType DisplayFormatType
        {
            get { return mDisplayFormatType; }
        }
        private string mDisplayFormatString = string.Empty;
        public string DisplayFormatString
        {
            get { return mDisplayFormatString; }
        }

        /// <summary>
        /// Leaves DisplayFormatString empty; only the four-argument overload supplies one.
        /// </summary>
        public DXDgvViewerUnboundColumn(string displayAfterRealColumn,string name,string expression)
        {
            mDisplayAfterRealColumn = displayAfterRealColumn;
            mName = name;
            mExpression = expression;
        }

        public DXDgvViewerUnboundColumn(string displayAfterRealColumn, string name, string expression, string displayFormatString)
        {
            mDisplayAfterRealColumn = displayAfterRealColumn;
            mName = name;
            mExpression = expression;
            mDisplayFormatString = displayFormatString;
        }

    }

}
