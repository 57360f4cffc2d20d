// Stands in for part of the DevExpress WinForms suite (DevExpress.XtraGrid.Views.BandedGrid): the banded grid view,
// whose columns sit under header bands; a hidden band hides its columns from the grid.
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public partial class BandedGridColumn : GridColumn
    {
        /// <summary>The band the column sits under; null when in none.</summary>
        public GridBand OwnerBand { get; internal set; }

        internal override void Detach()
        {
            if (OwnerBand != null) OwnerBand.Columns.Remove(this);
            base.Detach();
        }
    }

    public partial class BandedGridColumnCollection : GridColumnCollection
    {
        internal BandedGridColumnCollection(BandedGridView view) : base(view) { }

        public new BandedGridColumn this[string fieldName] { get { return ColumnByFieldName(fieldName); } }
        public new BandedGridColumn ColumnByFieldName(string fieldName) { return base.ColumnByFieldName(fieldName) as BandedGridColumn; }
    }

    public partial class BandedGridOptionsCustomization : GridOptionsCustomization
    {
        public bool AllowBandMoving { get; set; } = true;
        public bool AllowBandResizing { get; set; } = true;
        public bool AllowChangeBandParent { get; set; }
        public bool AllowChangeColumnParent { get; set; }
    }

    public partial class BandedGridOptionsView : GridOptionsView
    {
        public bool ShowBands { get; set; } = true;
    }

    public partial class OptionsBand
    {
        public bool AllowPress { get; set; } = true;
        public bool FixedWidth { get; set; }
    }

    public partial class GridBand
    {
        private readonly AppearanceObject mAppearanceHeader = new AppearanceObject();
        private readonly OptionsBand mOptionsBand = new OptionsBand();
        private readonly GridBandColumnCollection mColumns;
        private bool mVisible = true;

        public GridBand() { mColumns = new GridBandColumnCollection(this); }

        public AppearanceObject AppearanceHeader { get { return mAppearanceHeader; } }
        public string Caption { get; set; }
        public GridBandColumnCollection Columns { get { return mColumns; } }
        public string Name { get; set; }
        public OptionsBand OptionsBand { get { return mOptionsBand; } }
        public BandedGridView View { get; internal set; }

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; if (View != null) View.RefreshDisplay(); }
        }
    }

    public partial class GridBandCollection : CollectionBase
    {
        private readonly BandedGridView mView;

        internal GridBandCollection(BandedGridView view) { mView = view; }

        public GridBand this[int index] { get { return (GridBand)List[index]; } }

        /// <summary>The band with this name, or else this caption; null when none.</summary>
        public GridBand this[string name]
        {
            get { return InnerList.Cast<GridBand>().FirstOrDefault(b => b.Name == name) ?? InnerList.Cast<GridBand>().FirstOrDefault(b => b.Caption == name); }
        }

        public GridBand Add(GridBand band) { List.Add(band); return band; }

        protected override void OnInsertComplete(int index, object value) { ((GridBand)value).View = mView; }
    }

    public partial class GridBandColumnCollection : CollectionBase
    {
        private readonly GridBand mBand;

        internal GridBandColumnCollection(GridBand band) { mBand = band; }

        /// <summary>Moves the column under this band.</summary>
        public BandedGridColumn Add(BandedGridColumn column)
        {
            if (column.OwnerBand != null) column.OwnerBand.Columns.Remove(column);
            List.Add(column);
            column.OwnerBand = mBand;
            return column;
        }

        public void Remove(BandedGridColumn column)
        {
            if (List.Contains(column)) List.Remove(column);
            column.OwnerBand = null;
        }
    }

    public partial class BandedGridView : GridView
    {
        private readonly GridBandCollection mBands;

        public BandedGridView()
        {
            mBands = new GridBandCollection(this);
            mColumns = new BandedGridColumnCollection(this);
            mOptionsView = new BandedGridOptionsView();
            mOptionsCustomization = new BandedGridOptionsCustomization();
        }

        public GridBandCollection Bands { get { return mBands; } }
        public new BandedGridColumnCollection Columns { get { return (BandedGridColumnCollection)mColumns; } }
        public new BandedGridOptionsView OptionsView { get { return (BandedGridOptionsView)mOptionsView; } }
        public new BandedGridOptionsCustomization OptionsCustomization { get { return (BandedGridOptionsCustomization)mOptionsCustomization; } }

        internal override GridColumn CreateColumn() { return new BandedGridColumn(); }

        internal override bool IsShown(GridColumn column)
        {
            BandedGridColumn banded = column as BandedGridColumn;
            return column.Visible && (banded == null || banded.OwnerBand == null || banded.OwnerBand.Visible);
        }

        /// <summary>
        /// Only each band's name, or else its caption, and its visibility go into this layout.
        /// RestoreLayout finds the band by that same name-or-caption lookup and sets only Visible.
        /// DevExpress layouts also keep band order and widths.
        /// </summary>
        internal override void SaveLayout(XElement root)
        {
            foreach (GridBand band in mBands) root.Add(new XElement("Band", new XAttribute("Name", band.Name ?? band.Caption ?? ""), new XAttribute("Visible", band.Visible)));
        }

        internal override void RestoreLayout(XElement root)
        {
            foreach (XElement item in root.Elements("Band"))
            {
                GridBand band = mBands[(string)item.Attribute("Name")];
                if (band != null) band.Visible = (bool)item.Attribute("Visible");
            }
        }
    }
}
