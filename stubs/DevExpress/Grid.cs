// Stand-in for DevExpress XtraGrid (not available here): a grid view showing a bound list in a WinForms DataGridView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }

    public class ViewCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views)
        {
            foreach (var view in views)
                Add(view);
        }
    }

    /// <summary>Hosts the DataGridView that its MainView fills from DataSource.</summary>
    public class GridControl : Panel, ISupportInitialize
    {
        public const int InvalidRowHandle = int.MinValue;
        private BaseView _mainView;
        private object _dataSource;
        private int _initCount;

        public GridControl()
        {
            Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                ReadOnly = true,
                RowHeadersVisible = false,
                MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                BackgroundColor = SystemColors.Window
            };
            Controls.Add(Grid);
        }

        /// <summary>The grid showing the rows (for reading what is shown).</summary>
        public DataGridView Grid { get; }

        public ViewCollection ViewCollection { get; } = new ViewCollection();

        internal bool Initializing => _initCount > 0;

        public BaseView MainView
        {
            get { return _mainView; }
            set
            {
                _mainView = value;
                if (value == null) return;
                if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
                value.GridControl = this;
            }
        }

        /// <summary>The bound list; assigning it (again) refills the view and raises its DataSourceChanged.</summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                if (MainView == null) MainView = new GridView();
                MainView.OnDataSourceChanged();
            }
        }

        public void BeginInit()
        {
            _initCount++;
        }

        public void EndInit()
        {
            if (_initCount > 0 && --_initCount == 0)
                MainView?.LayoutChanged();
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
    }

    public class GridColumn
    {
        internal GridView View;
        private int _visibleIndex = -1;
        private string _fieldName = string.Empty;
        private string _caption;
        private RepositoryItem _columnEdit;

        public string Name { get; set; } = string.Empty;
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public ColumnSortMode SortMode { get; set; }

        public string FieldName
        {
            get { return _fieldName; }
            set { _fieldName = value ?? string.Empty; View?.LayoutChanged(); }
        }

        public string Caption
        {
            get { return _caption ?? Regex.Replace(FieldName, "(?<=[a-z])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " "); }
            set { _caption = value; View?.LayoutChanged(); }
        }

        public RepositoryItem ColumnEdit
        {
            get { return _columnEdit; }
            set { _columnEdit = value; View?.LayoutChanged(); }
        }

        public bool Visible
        {
            get { return VisibleIndex >= 0; }
            set { if (value != Visible) VisibleIndex = value ? int.MaxValue : -1; }
        }

        /// <summary>Position among the shown columns, -1 when hidden; setting it moves the column there.</summary>
        public int VisibleIndex
        {
            get { return View == null ? _visibleIndex : View.VisibleColumns.IndexOf(this); }
            set
            {
                _visibleIndex = value;
                View?.SetVisibleIndex(this, value);
            }
        }

        internal int RequestedVisibleIndex => _visibleIndex;
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly GridView _view;

        internal GridColumnCollection(GridView view)
        {
            _view = view;
        }

        /// <summary>The column with that field name (or, for unbound columns, that name); null when none.</summary>
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName) ?? this.FirstOrDefault(c => c.FieldName.Length == 0 && c.Name == fieldName);

        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            item.View = _view;
            _view.SetVisibleIndex(item, item.RequestedVisibleIndex);
        }

        protected override void RemoveItem(int index)
        {
            var column = this[index];
            base.RemoveItem(index);
            column.View = null;
            _view.SetVisibleIndex(column, -1);
        }

        protected override void ClearItems()
        {
            foreach (var column in this)
                column.View = null;
            base.ClearItems();
            _view.VisibleColumns.Clear();
            _view.LayoutChanged();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl _gridControl;
        private int _initCount;

        public event EventHandler DataSourceChanged;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get { return _gridControl; }
            set
            {
                if (_gridControl == value) return;
                _gridControl = value;
                if (value == null) return;
                Attach(value.Grid);
                if (value.MainView != this) value.MainView = this;
            }
        }

        public object DataSource => GridControl?.DataSource;

        protected bool Initializing => _initCount > 0 || (GridControl?.Initializing ?? false);

        public void BeginInit()
        {
            _initCount++;
        }

        public void EndInit()
        {
            if (_initCount > 0 && --_initCount == 0)
                LayoutChanged();
        }

        internal virtual void OnDataSourceChanged()
        {
            DataSourceChanged?.Invoke(this, EventArgs.Empty);
        }

        internal abstract void LayoutChanged();

        protected abstract void Attach(DataGridView grid);
    }

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(int rowHandle, GridColumn column, object cellValue, string displayText)
        {
            RowHandle = rowHandle;
            Column = column;
            CellValue = cellValue;
            DisplayText = displayText;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public string DisplayText { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsBehavior
    {
        /// <summary>
        /// Only check cells can be edited here, through ToggleCheck; the DataGridView is read-only,
        /// so text cells stay read-only whatever Editable says. DevExpress opens an in-place editor
        /// in any editable cell.
        /// </summary>
        public bool Editable { get; set; } = true;
    }

    public class GridOptionsView
    {
        /// <summary>
        /// ShowGroupPanel is only stored and no group panel is ever shown. DevExpress shows a group
        /// panel above the rows when this is true.
        /// </summary>
        public bool ShowGroupPanel { get; set; } = true;
    }

    public class GridViewAppearances
    {
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
    }

    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle)
        {
            RowHandle = rowHandle;
        }

        public int RowHandle { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

    /// <summary>
    /// Rows are the bound list's items (row handle = position on screen, mapped to the list index through the sort),
    /// columns its item's public properties plus unbound columns. Check cells edit through a CheckEdit whose value
    /// is committed to the item by CloseEditor, a focus change or leaving the grid.
    /// </summary>
    public class GridView : BaseView
    {
        private readonly List<int> _order = new List<int>();
        private IList _list = new object[0];
        private PropertyDescriptorCollection _properties = PropertyDescriptorCollection.Empty;
        private int _focused = GridControl.InvalidRowHandle;
        private GridColumn _sortColumn;
        private bool _sortDescending;
        private bool _updating;
        private CheckEdit _checkEditor;
        private int _editIndex = -1;
        private GridColumn _editColumn;
        private bool _editValue;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
        }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event RowStyleEventHandler RowStyle;

        public GridColumnCollection Columns { get; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public int RowCount => _order.Count;
        internal List<GridColumn> VisibleColumns { get; } = new List<GridColumn>();

        /// <summary>The focused row, negative when there is none; setting it raises FocusedRowChanged when it changes.</summary>
        public int FocusedRowHandle
        {
            get { return _focused; }
            set
            {
                if (value == _focused) return;
                CloseEditor();
                SetFocus(value, false);
            }
        }

        public int ViewRowHandleToDataSourceIndex(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < _order.Count ? _order[rowHandle] : -1;
        }

        public int GetDataSourceRowIndex(int rowHandle)
        {
            return ViewRowHandleToDataSourceIndex(rowHandle);
        }

        /// <summary>Re-reads the list, drops an uncommitted edit and keeps the focused handle within the rows.</summary>
        public void RefreshData()
        {
            DropEdit();
            ReadList();
            Fill();
            SetFocus(_focused, false);
        }

        /// <summary>Removes the focused row's item from the bound list.</summary>
        public void DeleteSelectedRows()
        {
            var index = ViewRowHandleToDataSourceIndex(_focused);
            if (index < 0) return;
            DropEdit();
            _list.RemoveAt(index);
            ReadList();
            Fill();
            SetFocus(_focused, true);
        }

        /// <summary>Commits a pending check-cell edit to its item.</summary>
        public void CloseEditor()
        {
            if (_editColumn == null) return;
            var property = _properties[_editColumn.FieldName];
            if (property != null && _editIndex < _list.Count)
                property.SetValue(_list[_editIndex], _editValue);
            DropEdit();
        }

        /// <summary>Toggles a check cell as a click on it does (only when the view and column are editable).</summary>
        public void ToggleCheck(int rowHandle, string fieldName)
        {
            var column = Columns[fieldName];
            var index = ViewRowHandleToDataSourceIndex(rowHandle);
            if (column == null || index < 0 || !IsCheck(column) || !OptionsBehavior.Editable || !column.OptionsColumn.AllowEdit) return;
            FocusedRowHandle = rowHandle;
            if (_editColumn != column || _editIndex != index) CloseEditor();
            var value = !(bool)CellValue(index, column);
            _editIndex = index;
            _editColumn = column;
            _editValue = value;
            var cellIndex = VisibleColumns.IndexOf(column);
            if (cellIndex >= 0 && rowHandle < GridControl.Grid.Rows.Count)
                GridControl.Grid.Rows[rowHandle].Cells[cellIndex].Value = value;
            _checkEditor = _checkEditor ?? new CheckEdit();
            _checkEditor.EditValue = value;
            (column.ColumnEdit as RepositoryItemCheckEdit)?.RaiseEditValueChanged(_checkEditor);
        }

        internal override void OnDataSourceChanged()
        {
            DropEdit();
            _properties = ListBindingHelper.GetListItemProperties(DataSource);
            ReadList();
            if (Columns.Count == 0)
                foreach (PropertyDescriptor property in _properties)
                    Columns.Add(new GridColumn { FieldName = property.Name, Name = "col" + property.Name, Visible = true });
            Fill();
            var previous = _focused;
            _focused = GridControl.InvalidRowHandle;
            SetFocus(_order.Count > 0 ? 0 : GridControl.InvalidRowHandle, previous >= 0);
            base.OnDataSourceChanged();
        }

        internal override void LayoutChanged()
        {
            if (!Initializing) Fill();
        }

        internal void SetVisibleIndex(GridColumn column, int index)
        {
            VisibleColumns.Remove(column);
            if (index >= 0 && column.View == this)
                VisibleColumns.Insert(Math.Min(index, VisibleColumns.Count), column);
            LayoutChanged();
        }

        protected override void Attach(DataGridView grid)
        {
            grid.CellFormatting += Grid_CellFormatting;
            grid.CellClick += Grid_CellClick;
            grid.CurrentCellChanged += Grid_CurrentCellChanged;
            grid.ColumnHeaderMouseClick += Grid_ColumnHeaderMouseClick;
            grid.Leave += Grid_Leave;
        }

        private bool IsCheck(GridColumn column)
        {
            return column.ColumnEdit is RepositoryItemCheckEdit || _properties[column.FieldName]?.PropertyType == typeof(bool);
        }

        private object CellValue(int index, GridColumn column)
        {
            if (_editColumn == column && _editIndex == index) return _editValue;
            var value = _properties[column.FieldName]?.GetValue(_list[index]);
            return IsCheck(column) ? value is bool && (bool)value : value;
        }

        private void DropEdit()
        {
            _editColumn = null;
            _editIndex = -1;
        }

        /// <summary>Reads the list and orders its indexes by the sort column (display text or value).</summary>
        private void ReadList()
        {
            _list = DataSource as IList ?? (DataSource as IListSource)?.GetList() ?? new object[0];
            _order.Clear();
            _order.AddRange(Enumerable.Range(0, _list.Count));
            if (_sortColumn == null || _sortColumn.View != this) return;
            // Display-text sorting here uses the text that a CustomDrawCell handler leaves in
            // DisplayText. DevExpress sorts by display text that comes from formatting and
            // CustomColumnDisplayText, not from CustomDrawCell.
            var byText = _sortColumn.SortMode == ColumnSortMode.DisplayText || _properties[_sortColumn.FieldName] == null;
            var keys = _order.Select(i => byText ? (object)DrawCell(i, _sortColumn, CellValue(i, _sortColumn)).DisplayText : CellValue(i, _sortColumn)).ToList();
            var sorted = _order.OrderBy(i => keys[i], Comparer<object>.Create(CompareValues)).ToList();
            if (_sortDescending) sorted.Reverse();
            _order.Clear();
            _order.AddRange(sorted);
        }

        private static int CompareValues(object a, object b)
        {
            if (a is IComparable && a.GetType() == b?.GetType()) return ((IComparable)a).CompareTo(b);
            return string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCulture);
        }

        /// <summary>Rebuilds the grid's columns and rows.</summary>
        private void Fill()
        {
            var grid = GridControl?.Grid;
            if (grid == null) return;
            _updating = true;
            try
            {
                grid.Rows.Clear();
                grid.Columns.Clear();
                foreach (var column in VisibleColumns)
                {
                    // A ColumnEdit other than a check edit is not used to show or edit the cell,
                    // so each cell is plain text or a check box. DevExpress shows and edits each
                    // cell through the column's repository item.
                    var gridColumn = IsCheck(column) ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                    gridColumn.HeaderText = column.Caption;
                    gridColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
                    gridColumn.Tag = column;
                    grid.Columns.Add(gridColumn);
                }
                if (VisibleColumns.Count == 0) return;
                foreach (var index in _order)
                    grid.Rows.Add(VisibleColumns.Select(c => CellValue(index, c)).ToArray());
                if (_sortColumn != null && _sortColumn.VisibleIndex >= 0)
                    grid.Columns[_sortColumn.VisibleIndex].HeaderCell.SortGlyphDirection = _sortDescending ? SortOrder.Descending : SortOrder.Ascending;
                SelectGridRow();
            }
            finally
            {
                _updating = false;
            }
        }

        private void SelectGridRow()
        {
            var grid = GridControl?.Grid;
            if (grid == null || grid.Columns.Count == 0) return;
            var was = _updating;
            _updating = true;
            if (_focused >= 0 && _focused < grid.Rows.Count)
                grid.CurrentCell = grid.Rows[_focused].Cells[0];
            else
                grid.ClearSelection();
            _updating = was;
        }

        /// <summary>Moves focus to the handle (clamped to the rows) and raises FocusedRowChanged when it moved or when forced.</summary>
        private void SetFocus(int handle, bool force)
        {
            var count = _order.Count;
            handle = count == 0 ? GridControl.InvalidRowHandle : Math.Max(0, Math.Min(handle, count - 1));
            var previous = _focused;
            _focused = handle;
            SelectGridRow();
            if (previous != handle || force)
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, handle));
        }

        private RowCellCustomDrawEventArgs DrawCell(int rowHandle, GridColumn column, object value)
        {
            var args = new RowCellCustomDrawEventArgs(rowHandle, column, value, IsCheck(column) ? string.Empty : Convert.ToString(value));
            CustomDrawCell?.Invoke(this, args);
            return args;
        }

        private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= _order.Count) return;
            var column = (GridColumn)GridControl.Grid.Columns[e.ColumnIndex].Tag;
            var rowStyle = new RowStyleEventArgs(e.RowIndex);
            // RowStyle is raised again for each cell the DataGridView formats, not once for each
            // row as in DevExpress. So a handler runs once per visible column for the same row
            // handle.
            RowStyle?.Invoke(this, rowStyle);
            // Handlers cannot paint the cell here: only the DisplayText and Appearance.BackColor
            // they set are used. DevExpress's CustomDrawCell lets a handler draw the cell itself
            // and mark it handled.
            var cell = DrawCell(e.RowIndex, column, e.Value);
            if (!IsCheck(column))
            {
                e.Value = cell.DisplayText;
                e.FormattingApplied = true;
            }
            var back = GridControl.Grid.DefaultCellStyle.BackColor;
            if (!rowStyle.Appearance.BackColor.IsEmpty) back = AppearanceObject.Blend(rowStyle.Appearance.BackColor, back);
            if (!cell.Appearance.BackColor.IsEmpty) back = AppearanceObject.Blend(cell.Appearance.BackColor, back);
            e.CellStyle.BackColor = back;
            if (!Appearance.FocusedRow.BackColor.IsEmpty)
            {
                e.CellStyle.SelectionBackColor = AppearanceObject.Blend(Appearance.FocusedRow.BackColor, back);
                e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;
            }
        }

        private void Grid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (_updating || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            FocusedRowHandle = e.RowIndex;
            var column = (GridColumn)GridControl.Grid.Columns[e.ColumnIndex].Tag;
            if (IsCheck(column)) ToggleCheck(e.RowIndex, column.FieldName);
        }

        private void Grid_CurrentCellChanged(object sender, EventArgs e)
        {
            var cell = GridControl.Grid.CurrentCell;
            if (!_updating && cell != null && GridControl.Grid.ContainsFocus)
                FocusedRowHandle = cell.RowIndex;
        }

        private void Grid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            var column = (GridColumn)GridControl.Grid.Columns[e.ColumnIndex].Tag;
            // A Custom sort mode turns off header-click sorting altogether here. In DevExpress,
            // Custom still sorts on a header click, but the row order comes from the
            // CustomColumnSort event.
            if (column.SortMode == ColumnSortMode.Custom) return;
            CloseEditor();
            _sortDescending = _sortColumn == column && !_sortDescending;
            _sortColumn = column;
            var index = ViewRowHandleToDataSourceIndex(_focused);
            ReadList();
            Fill();
            SetFocus(index < 0 ? _focused : _order.IndexOf(index), false);
        }

        private void Grid_Leave(object sender, EventArgs e)
        {
            CloseEditor();
        }
    }
}
