// Stand-in for the maker's platform (LORVAVEX.MINETRA.WinForms.Common and .Common.Classes): the
// base of a program's menu options, check-box row selection on a grid, and the grid's Excel export.
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using ClosedXML.Excel;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace LORVAVEX.MINETRA.WinForms.Common
{
    /// <summary>One menu option of a program: its key and the parameters that follow it.</summary>
    public class BaseMenuOptions
    {
        /// <param name="optionKeys">The option key chosen in the platform's menu.</param>
        public BaseMenuOptions(string optionKeys)
        {
            OptionKeys = optionKeys;
        }

        public string OptionKeys { get; }

        /// <summary>The option's parameters, as the program that starts it hands them on; null when there are none.</summary>
        public List<string> ParameterList
        {
            get { return m_ParameterList; }
            set { m_ParameterList = value; }
        }

        protected List<string> m_ParameterList;

        /// <summary>Runs the option; each program overrides it.</summary>
        public virtual void PerformOption()
        {
        }
    }

    /// <summary>
    /// Adds a check-box column in front of a grid's rows; the rows the user checks are the
    /// selection, in the order they were checked. The selected rows are the grid's row objects
    /// (DataRowView for a DataTable source).
    /// </summary>
    public class GridCheckBoxRowSelector
    {
        private readonly GridView view;
        private readonly List<object> selection = new List<object>();

        public GridCheckBoxRowSelector(GridView view)
        {
            this.view = view;
            view.IsRowChecked = row => IndexOf(row) >= 0;
            view.ToggleRowChecked = row =>
            {
                int index = IndexOf(row);
                if (index >= 0) selection.RemoveAt(index);
                else if (row != null) selection.Add(row);
            };
            view.Refresh();
        }

        public int SelectedCount
        {
            get { Prune(); return selection.Count; }
        }

        public object GetSelectedRow(int index)
        {
            Prune();
            return selection[index];
        }

        public void ClearSelection()
        {
            selection.Clear();
            view.GridControl?.Grid.Invalidate();
        }

        private int IndexOf(object row) => selection.FindIndex(r => r is DataRowView a && row is DataRowView b ? a.Row == b.Row : Equals(r, row));

        /// <summary>Forgets rows that were deleted or that the grid no longer shows (its source changed).</summary>
        private void Prune() => selection.RemoveAll(r => r is DataRowView v && (v.Row.RowState == DataRowState.Detached || v.Row.Table != view.BoundTable));
    }
}

namespace LORVAVEX.MINETRA.WinForms.Common.Classes
{
    public static class CLS_Excel
    {
        /// <summary>
        /// Writes the rows and columns the grid shows (captions as headers, in the grid's order)
        /// to a new .xlsx file in the temporary folder and opens it with the program associated
        /// with .xlsx files, if there is one.
        /// </summary>
        public static void ExportAndOpenExcelFile(GridControl grid)
        {
            var view = grid.MainView;
            var columns = view.ShownColumns();
            string name = string.IsNullOrEmpty(grid.Name) ? "Grid" : grid.Name;
            string path = Path.Combine(Path.GetTempPath(), name + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".xlsx");
            using (var book = new XLWorkbook())
            {
                var sheet = book.Worksheets.Add("Datos");
                for (int c = 0; c < columns.Count; c++)
                {
                    sheet.Cell(1, c + 1).Value = columns[c].Caption;
                    sheet.Cell(1, c + 1).Style.Font.Bold = true;
                }
                for (int r = 0; r < view.RowCount; r++)
                    for (int c = 0; c < columns.Count; c++)
                    {
                        var cell = sheet.Cell(r + 2, c + 1);
                        var value = view.GetRowCellValue(r, columns[c]);
                        switch (value)
                        {
                            case null: case DBNull _: break;
                            case DateTime _ when columns[c].DisplayFormat.FormatString.Length > 0:
                                cell.Value = view.GetDisplayText(r, columns[c]); break;
                            case DateTime date: cell.Value = date; break;
                            case bool flag: cell.Value = flag; break;
                            case byte _: case short _: case int _: case long _: case float _: case double _: case decimal _:
                                cell.Value = Convert.ToDouble(value); break;
                            default: cell.Value = Convert.ToString(value); break;
                        }
                    }
                sheet.Columns().AdjustToContents();
                book.SaveAs(path);
            }
            try
            {
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
            catch (Exception)
            {
                // No program is associated with .xlsx files here: the file stays where it was written.
            }
        }
    }
}
