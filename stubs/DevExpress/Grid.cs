// Stand-in for the DevExpress WinForms grid (DevExpress.XtraGrid and its Columns/Views namespaces):
// a GridControl shows its DataSource on a DataGridView through its GridView, which holds the
// columns (caption, visibility, format, grouping as sort order, check-box editors), the find
// panel, the footer counts, the format rules and the RowStyle event. Only the members this
// project uses, plus the internal hooks the platform stand-in needs (row selection, export).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    /// <summary>A list that tells its owner when it changes.</summary>
    public class GridItemCollection<T> : Collection<T>
    {
        private readonly Action changed;

        internal GridItemCollection(Action changed) { this.changed = changed; }

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); changed?.Invoke(); }
    }

    public class GridColumnSummaryItem
    {
        public string FieldName { get; set; }
        public SummaryItemType SummaryType { get; set; }
        public string DisplayFormat { get; set; }
    }

    /// <summary>A summary shown per group; the stand-in shows no group rows, so it is kept only.</summary>
    public class GridGroupSummaryItem
    {
        public string FieldName { get; set; }
        public SummaryItemType SummaryType { get; set; }
        public string DisplayFormat { get; set; }
    }

    /// <summary>Colours the rows (ApplyToRow) whose value in Column meets Rule.</summary>
    public class GridFormatRule
    {
        public string Name { get; set; }
        public GridColumn Column { get; set; }
        public bool ApplyToRow { get; set; }
        public FormatConditionRuleValue Rule { get; set; }
    }

    /// <summary>The grid: a find panel, a caption, the rows (a DataGridView) and a footer, drawn as its MainView says.</summary>
    public class GridControl : Control, ISupportInitialize
    {
        private object dataSource;
        private GridView mainView;
        internal readonly DataGridView Grid;
        internal readonly Label CaptionLabel, Footer;
        internal readonly Panel FindPanel;
        internal readonly TextBox FindBox;

        public GridControl()
        {
            Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                BackgroundColor = SystemColors.Window,
            };
            Grid.CellFormatting += (s, e) => mainView?.FormatCell(e);
            Grid.CellClick += (s, e) => mainView?.CellClicked(e);
            Grid.CellPainting += (s, e) => mainView?.PaintCheck(e);
            Grid.DataError += (s, e) => e.ThrowException = false;
            Footer = new Label { Dock = DockStyle.Bottom, Height = 20, Visible = false, TextAlign = ContentAlignment.MiddleLeft };
            FindBox = new TextBox { Left = 60, Top = 4, Width = 240 };
            FindBox.TextChanged += (s, e) => { if (mainView != null) mainView.FindFilterText = FindBox.Text; };
            FindPanel = new Panel { Dock = DockStyle.Top, Height = 28, Visible = false };
            FindPanel.Controls.Add(new Label { Text = "Buscar:", Left = 6, Top = 7, AutoSize = true });
            FindPanel.Controls.Add(FindBox);
            CaptionLabel = new Label { Dock = DockStyle.Top, Height = 20, Visible = false, TextAlign = ContentAlignment.MiddleCenter };
            Controls.Add(Grid);
            Controls.Add(Footer);
            Controls.Add(FindPanel);
            Controls.Add(CaptionLabel);
            RepositoryItems = new RepositoryItemCollection();
        }

        /// <summary>The rows to show: a DataTable (or DataView); other lists are shown as they are.</summary>
        public object DataSource
        {
            get => dataSource;
            set { dataSource = value; mainView?.Refresh(); }
        }

        public GridView MainView
        {
            get => mainView;
            set
            {
                mainView = value;
                if (value != null && value.GridControl != this) value.GridControl = this;
            }
        }

        public RibbonControl MenuManager { get; set; }
        public RepositoryItemCollection RepositoryItems { get; }
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        /// <summary>Shows the data source's current contents again.</summary>
        public void RefreshDataSource() => mainView?.RefreshData();

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            mainView?.Refresh();
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCollection : List<RepositoryItem>
    {
        /// <summary>Adds a new editor of the kind named ("CheckEdit") and returns it.</summary>
        public RepositoryItem Add(string editorName)
        {
            RepositoryItem item;
            switch (editorName)
            {
                case "CheckEdit": item = new RepositoryItemCheckEdit(); break;
                case "ComboBox": item = new RepositoryItemComboBox(); break;
                // This stub knows only these two editor names, and any other name throws;
                // DevExpress creates an item for any registered editor name.
                default: throw new ArgumentException("Unknown editor: " + editorName, nameof(editorName));
            }
            Add(item);
            return item;
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn : Component
    {
        private string caption, fieldName = "";
        private bool visible;
        private int visibleIndex = -1, groupIndex = -1;
        private RepositoryItem columnEdit;

        public GridColumn()
        {
            DisplayFormat = new FormatInfo(Changed);
            Summary = new GridItemCollection<GridColumnSummaryItem>(Changed);
        }

        internal GridView View { get; set; }

        public string Name { get; set; }
        public string FieldName { get => fieldName; set { fieldName = value ?? ""; Changed(); } }
        /// <summary>The header text; the field name when none was given.</summary>
        public string Caption { get => string.IsNullOrEmpty(caption) ? fieldName : caption; set { caption = value; Changed(); } }
        public bool Visible { get => visible; set { visible = value; Changed(); } }
        /// <summary>Position among the shown columns (-1: after those that have one).</summary>
        public int VisibleIndex { get => visibleIndex; set { visibleIndex = value; visible = value >= 0; Changed(); } }
        /// <summary>Grouping level (-1: not grouped). Grouped columns are shown first and their values sort the rows.</summary>
        public int GroupIndex { get => groupIndex; set { groupIndex = value; Changed(); } }
        public RepositoryItem ColumnEdit { get => columnEdit; set { columnEdit = value; Changed(); } }
        public FormatInfo DisplayFormat { get; }
        public GridItemCollection<GridColumnSummaryItem> Summary { get; }

        private void Changed() => View?.Invalidate();
    }

    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        private readonly GridView view;
        private readonly List<GridColumn> list = new List<GridColumn>();

        internal GridColumnCollection(GridView view) { this.view = view; }

        public int Count => list.Count;

        /// <summary>The column with that field name (case-insensitive) or name; null when there is none.</summary>
        public GridColumn this[string fieldName] => ColumnByFieldName(fieldName)
            ?? list.FirstOrDefault(c => string.Equals(c.Name, fieldName, StringComparison.OrdinalIgnoreCase));

        public GridColumn ColumnByFieldName(string fieldName) =>
            list.FirstOrDefault(c => string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase));

        public void Add(GridColumn column)
        {
            view.AutoColumns = false;
            Insert(column);
            view.Invalidate();
        }

        public void AddRange(GridColumn[] columns)
        {
            foreach (var column in columns) Add(column);
        }

        public void Clear()
        {
            foreach (var column in list) column.View = null;
            list.Clear();
            view.AutoColumns = false;
            view.Invalidate();
        }

        internal void Insert(GridColumn column)
        {
            column.View = view;
            list.Add(column);
        }

        internal int IndexOf(GridColumn column) => list.IndexOf(column);

        public IEnumerator<GridColumn> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class ColumnView : BaseView
    {
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

    public class RowStyleEventArgs : EventArgs
    {
        internal RowStyleEventArgs(int rowHandle) { RowHandle = rowHandle; }

        /// <summary>Index of the row among the rows shown.</summary>
        public int RowHandle { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class GridOptionsBehavior { public bool Editable { get; set; } = true; }

    public class GridOptionsFind { public bool AlwaysVisible { get; set; } }

    public class GridOptionsPrint { public bool AutoWidth { get; set; } = true; }

    public class GridOptionsView
    {
        public bool ColumnAutoWidth { get; set; } = true;
        public bool ShowFooter { get; set; }
        /// <summary>
        /// This stub never reads the value, so no group panel is ever drawn, while DevExpress shows
        /// one by default.
        /// </summary>
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowViewCaption { get; set; }
    }

    /// <summary>
    /// The grid's view: its columns and options. Row handles are the indexes of the rows as they
    /// are shown (grouped columns first in the sort, the find text applied).
    /// </summary>
    public class GridView : ColumnView
    {
        internal const string CheckColumnName = "\u0001check";
        private GridControl grid;
        private DataView rows;
        private string findText = "";
        private int sortLock;
        private bool pending, bestFit;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            FormatRules = new GridItemCollection<GridFormatRule>(Repaint);
            GroupSummary = new GridItemCollection<GridGroupSummaryItem>(null);
        }

        public GridControl GridControl
        {
            get => grid;
            set
            {
                grid = value;
                if (value != null && value.MainView != this) value.MainView = this;
            }
        }

        public string Name { get; set; }
        public string ViewCaption { get; set; }
        public GridColumnCollection Columns { get; }
        public GridItemCollection<GridFormatRule> FormatRules { get; }
        public GridItemCollection<GridGroupSummaryItem> GroupSummary { get; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        public event RowStyleEventHandler RowStyle;

        public int RowCount => rows?.Count ?? grid?.Grid.Rows.Count ?? 0;

        /// <summary>Shows only the rows that contain this text in any field (surrounding quotes are ignored).</summary>
        public string FindFilterText
        {
            get => findText;
            set
            {
                findText = value ?? "";
                if (grid != null && grid.FindBox.Text != findText) grid.FindBox.Text = findText;
                if (rows != null) { rows.RowFilter = FindFilter(rows.Table); UpdateFooter(); }
            }
        }

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            var row = GetRow(rowHandle);
            if (row == null || column == null) return null;
            if (row is DataRowView view)
            {
                var name = FieldOf(view.Row.Table, column.FieldName);
                return name == null ? null : view[name];
            }
            return TypeDescriptor.GetProperties(row).Find(column.FieldName, true)?.GetValue(row);
        }

        public void BeginSort() => sortLock++;

        public void EndSort()
        {
            if (sortLock > 0) sortLock--;
            if (sortLock == 0) Refresh();
        }

        public void ClearGrouping()
        {
            foreach (var column in Columns) column.GroupIndex = -1;
        }

        /// <summary>Groups are shown as runs of sorted rows, none of them collapsed.</summary>
        public void ExpandAllGroups() { }

        /// <summary>Fits the columns to their header and first rows (and again after each rebinding).</summary>
        public void BestFitColumns()
        {
            bestFit = true;
            if (grid == null) return;
            grid.Grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            FitColumns();
        }

        // ----- for the platform stand-in (row selection, export) and the grid control -----

        /// <summary>Set by a check-box row selector: the grid then shows a leading check column.</summary>
        internal Func<object, bool> IsRowChecked;
        internal Action<object> ToggleRowChecked;

        /// <summary>True while the columns are the ones made from the data source's fields.</summary>
        internal bool AutoColumns { get; set; }

        /// <summary>The table bound now, or null.</summary>
        internal DataTable BoundTable => rows?.Table;

        /// <summary>The row object (a DataRowView for tables) at a row handle, or null.</summary>
        internal object GetRow(int rowHandle)
        {
            if (rows != null) return rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle] : null;
            if (grid == null || rowHandle < 0 || rowHandle >= grid.Grid.Rows.Count) return null;
            return grid.Grid.Rows[rowHandle].DataBoundItem;
        }

        /// <summary>The columns shown, in order: grouped columns first, then by VisibleIndex.</summary>
        internal List<GridColumn> ShownColumns() => Columns
            .Where(c => c.Visible || c.GroupIndex >= 0)
            .OrderBy(c => c.GroupIndex >= 0 ? 0 : 1)
            .ThenBy(c => c.GroupIndex >= 0 ? c.GroupIndex : (c.VisibleIndex >= 0 ? c.VisibleIndex : int.MaxValue))
            .ThenBy(c => Columns.IndexOf(c))
            .ToList();

        /// <summary>The text a cell shows, with the column's display format.</summary>
        internal string GetDisplayText(int rowHandle, GridColumn column)
        {
            var value = GetRowCellValue(rowHandle, column);
            if (value == null || value is DBNull) return "";
            if (!string.IsNullOrEmpty(column.DisplayFormat.FormatString) && value is IFormattable formattable)
                return formattable.ToString(column.DisplayFormat.FormatString, null);
            return Convert.ToString(value);
        }

        /// <summary>Column changes are shown once, after the current message.</summary>
        internal void Invalidate()
        {
            if (pending || grid == null || !grid.IsHandleCreated) return;
            pending = true;
            grid.BeginInvoke((Action)(() => { if (pending) Refresh(); }));
        }

        /// <summary>Shows the source's current rows: the bound view follows its table's changes, so
        /// only a new source (or pending column changes) needs a new binding.</summary>
        internal void RefreshData()
        {
            var table = grid?.DataSource as DataTable ?? (grid?.DataSource as DataView)?.Table;
            if (rows == null || rows.Table != table || pending || AutoColumns && !SameFields(table)) { Refresh(); return; }
            grid.Grid.Invalidate();
            UpdateFooter();
        }

        /// <summary>Binds the data source again with the current columns, grouping and find text.</summary>
        internal void Refresh()
        {
            pending = false;
            if (grid == null || sortLock > 0) return;
            var source = grid.DataSource;
            var table = source as DataTable ?? (source as DataView)?.Table;
            var dgv = grid.Grid;
            dgv.SuspendLayout();
            dgv.DataSource = null;
            dgv.Columns.Clear();
            rows = null;
            if (table != null)
            {
                if (Columns.Count == 0 || AutoColumns && !SameFields(table)) PopulateColumns(table);
                // A DataView source is replaced here by a new view of its table, so that view's
                // own RowFilter and Sort are dropped; DevExpress shows the rows the bound view
                // exposes.
                rows = new DataView(table) { Sort = GroupSort(table), RowFilter = FindFilter(table) };
            }
            if (IsRowChecked != null)
                dgv.Columns.Add(new DataGridViewTextBoxColumn { Name = CheckColumnName, HeaderText = "", Width = 28, ReadOnly = true, SortMode = DataGridViewColumnSortMode.NotSortable });
            foreach (var column in ShownColumns()) dgv.Columns.Add(MakeColumn(column, table));
            dgv.AutoGenerateColumns = table == null && Columns.Count == 0;
            dgv.ReadOnly = !OptionsBehavior.Editable;
            dgv.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            dgv.DataSource = (object)rows ?? source;
            if (bestFit && !OptionsView.ColumnAutoWidth) FitColumns();
            dgv.ResumeLayout();
            grid.FindPanel.Visible = OptionsFind.AlwaysVisible;
            grid.CaptionLabel.Visible = OptionsView.ShowViewCaption;
            grid.CaptionLabel.Text = ViewCaption;
            UpdateFooter();
        }

        internal void FormatCell(DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0) return;
            var dgv = grid.Grid;
            var cellColumn = dgv.Columns[e.ColumnIndex];
            var row = dgv.Rows[e.RowIndex].DataBoundItem;
            if (cellColumn is DataGridViewImageColumn && cellColumn.Tag is GridColumn column && column.ColumnEdit is RepositoryItemCheckEdit check)
            {
                e.Value = IsTrue(e.Value) ? check.ImageOptions.ImageChecked : check.ImageOptions.ImageUnchecked;
                e.FormattingApplied = true;
            }
            var back = RowBackColor(e.RowIndex, row);
            if (!back.IsEmpty) e.CellStyle.BackColor = back;
        }

        internal void CellClicked(DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || ToggleRowChecked == null) return;
            var dgv = grid.Grid;
            if (dgv.Columns[e.ColumnIndex].Name != CheckColumnName) return;
            ToggleRowChecked(dgv.Rows[e.RowIndex].DataBoundItem);
            dgv.InvalidateCell(e.ColumnIndex, e.RowIndex);
        }

        /// <summary>Draws the check column's boxes from the row selector.</summary>
        internal void PaintCheck(DataGridViewCellPaintingEventArgs e)
        {
            var dgv = grid.Grid;
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || IsRowChecked == null || dgv.Columns[e.ColumnIndex].Name != CheckColumnName) return;
            e.PaintBackground(e.ClipBounds, false);
            var box = new Rectangle(e.CellBounds.X + (e.CellBounds.Width - 13) / 2, e.CellBounds.Y + (e.CellBounds.Height - 13) / 2, 13, 13);
            ControlPaint.DrawCheckBox(e.Graphics, box, IsRowChecked(dgv.Rows[e.RowIndex].DataBoundItem) ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
            e.Handled = true;
        }

        private void FitColumns()
        {
            var dgv = grid.Grid;
            // At most 200 rows are measured and widths stop at 480 pixels in this stub; DevExpress
            // best fit by default measures every row with no such cap.
            int sample = Math.Min(RowCount, 200);
            foreach (DataGridViewColumn cell in dgv.Columns)
            {
                if (!(cell.Tag is GridColumn column)) continue;
                int width = TextRenderer.MeasureText(cell.HeaderText ?? "", dgv.ColumnHeadersDefaultCellStyle.Font ?? dgv.Font).Width;
                if (cell is DataGridViewTextBoxColumn)
                    for (int r = 0; r < sample; r++) width = Math.Max(width, TextRenderer.MeasureText(GetDisplayText(r, column), dgv.Font).Width);
                cell.Width = Math.Min(width + 12, 480);
            }
        }

        private void Repaint() => grid?.Grid.Invalidate();

        private Color RowBackColor(int rowHandle, object row)
        {
            var color = Color.Empty;
            foreach (var rule in FormatRules)
            {
                // Only row rules with an Equal or NotEqual condition take effect here, compared as
                // case-insensitive text, and when several match, the last one wins. DevExpress
                // also evaluates Between, Less, Greater, Expression and the other conditions, and
                // colours a single cell when ApplyToRow is false.
                if (!rule.ApplyToRow || rule.Rule == null || rule.Column == null || !(row is DataRowView view)) continue;
                var name = FieldOf(view.Row.Table, rule.Column.FieldName);
                if (name == null) continue;
                bool equal = string.Equals(Convert.ToString(view[name]), Convert.ToString(rule.Rule.Value1), StringComparison.OrdinalIgnoreCase);
                if (rule.Rule.Condition == FormatCondition.Equal && equal || rule.Rule.Condition == FormatCondition.NotEqual && !equal)
                    color = RuleColor(rule.Rule.PredefinedName);
            }
            if (RowStyle != null)
            {
                var args = new RowStyleEventArgs(rowHandle);
                RowStyle(this, args);
                // In this stub the RowStyle handler runs for each cell being formatted rather than
                // once per row, and only its BackColor is used; DevExpress also applies the font
                // and the BackColor2 gradient set on the row appearance.
                if (!args.Appearance.BackColor.IsEmpty) color = args.Appearance.BackColor;
            }
            return color;
        }

        private static Color RuleColor(string predefinedName)
        {
            var name = predefinedName ?? "";
            if (name.IndexOf("Green", StringComparison.OrdinalIgnoreCase) >= 0) return Color.FromArgb(198, 239, 206);
            if (name.IndexOf("Yellow", StringComparison.OrdinalIgnoreCase) >= 0) return Color.FromArgb(255, 235, 156);
            // Each predefined look becomes a light back colour chosen by the words Green or Yellow
            // in its name, and any other name gives the light red one. DevExpress also has looks
            // that change the text colour or font, and these become a fill here too.
            return Color.FromArgb(255, 199, 206);
        }

        private DataGridViewColumn MakeColumn(GridColumn column, DataTable table)
        {
            var check = column.ColumnEdit as RepositoryItemCheckEdit;
            DataGridViewColumn result;
            // Only a check editor changes the column kind; a combo box or progress bar editor
            // gives a plain text column here, while DevExpress shows a drop-down or a bar in the
            // cell.
            if (check != null && check.CheckStyle == CheckStyles.UserDefined && (check.ImageOptions.ImageChecked != null || check.ImageOptions.ImageUnchecked != null))
                result = new DataGridViewImageColumn { ImageLayout = DataGridViewImageCellLayout.Normal };
            else if (check != null || table != null && FieldOf(table, column.FieldName) is string name && table.Columns[name].DataType == typeof(bool))
                result = new DataGridViewCheckBoxColumn();
            else
                result = new DataGridViewTextBoxColumn();
            result.DataPropertyName = (table != null ? FieldOf(table, column.FieldName) : null) ?? column.FieldName;
            result.HeaderText = column.Caption;
            result.Name = column.FieldName;
            result.Tag = column;
            result.DefaultCellStyle.Format = column.DisplayFormat.FormatString;
            return result;
        }

        private void PopulateColumns(DataTable table)
        {
            foreach (var column in Columns) column.View = null;
            var list = new List<GridColumn>();
            foreach (DataColumn field in table.Columns)
                list.Add(new GridColumn { FieldName = field.ColumnName, Caption = field.Caption, Visible = true });
            Columns.Clear();
            foreach (var column in list) Columns.Insert(column);
            AutoColumns = true;
            pending = false;
        }

        private bool SameFields(DataTable table) =>
            table.Columns.Count == Columns.Count && Columns.All(c => table.Columns.Contains(c.FieldName));

        private string GroupSort(DataTable table) => string.Join(", ", Columns
            .Where(c => c.GroupIndex >= 0 && FieldOf(table, c.FieldName) != null)
            .OrderBy(c => c.GroupIndex)
            .Select(c => "[" + Escape(FieldOf(table, c.FieldName)) + "] ASC"));

        private string FindFilter(DataTable table)
        {
            // The whole trimmed text is matched as one substring of any field; the DevExpress find
            // panel splits it into words and also accepts column-qualified terms.
            var text = (findText ?? "").Trim().Trim('"');
            if (text.Length == 0) return "";
            var like = new System.Text.StringBuilder();
            foreach (char ch in text)
            {
                if (ch == '*' || ch == '%' || ch == '[' || ch == ']') like.Append('[').Append(ch).Append(']');
                else if (ch == '\'') like.Append("''");
                else like.Append(ch);
            }
            var searched = table.Columns.Cast<DataColumn>().Where(c => c.DataType != typeof(byte[]) && c.DataType != typeof(object)).ToList();
            if (searched.Count == 0) return "1 = 0";
            return string.Join(" OR ", searched.Select(c => "CONVERT([" + Escape(c.ColumnName) + "], 'System.String') LIKE '%" + like + "%'"));
        }

        private static string Escape(string columnName) => columnName.Replace("\\", "\\\\").Replace("]", "\\]");

        /// <summary>The table's own name of a field (names match case-insensitively), or null.</summary>
        private static string FieldOf(DataTable table, string fieldName) =>
            !string.IsNullOrEmpty(fieldName) && table.Columns.Contains(fieldName) ? table.Columns[fieldName].ColumnName : null;

        private void UpdateFooter()
        {
            if (grid == null) return;
            // Only Count summaries are shown here, each as the number of rows after the find
            // filter, whatever its FieldName. Sum, Min, Max and Average items add nothing to the
            // footer, whereas DevExpress computes them.
            var parts = new List<string>();
            foreach (var column in Columns)
                foreach (var item in column.Summary)
                    if (item.SummaryType == SummaryItemType.Count)
                        parts.Add(string.Format(item.DisplayFormat ?? "{0}", RowCount));
            grid.Footer.Text = string.Join("    ", parts);
            grid.Footer.Visible = OptionsView.ShowFooter;
        }

        private static bool IsTrue(object value)
        {
            switch (value)
            {
                case bool b: return b;
                case null: return false;
                case DBNull _: return false;
                case string s: return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) || s.Equals("si", StringComparison.OrdinalIgnoreCase);
                case IConvertible c: try { return c.ToDouble(null) != 0; } catch (Exception) { return false; }
                default: return false;
            }
        }
    }
}
