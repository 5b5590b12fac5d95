// Stand-in for the DevExpress WinForms layout control (DevExpress.XtraLayout): a container whose
// Root group lists items at designed positions; each item places its control there. When the
// container's size differs from the designed one, the spans that hold only resizable items
// take up the difference, and fixed-size items (MinSize = MaxSize, labels, buttons) keep theirs.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }

    public struct Padding
    {
        public Padding(int left, int right, int top, int bottom)
        {
            Left = left; Right = right; Top = top; Bottom = bottom;
        }

        public int Left { get; }
        public int Right { get; }
        public int Top { get; }
        public int Bottom { get; }
    }
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }

    public class BaseLayoutItem : Component, ISupportInitialize
    {
        private LayoutVisibility visibility;

        internal event EventHandler Changed;

        public string Name { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        /// <summary>
        /// TextSize and TextVisible are stored but never read by this stub's layout, so no item
        /// shows a caption beside its control, unlike DevExpress, which draws the item's text
        /// label.
        /// </summary>
        public Size TextSize { get; set; }
        public bool TextVisible { get; set; } = true;
        public bool AllowHotTrack { get; set; }
        public LayoutVisibility Visibility { get => visibility; set { visibility = value; Changed?.Invoke(this, EventArgs.Empty); } }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class EmptySpaceItem : BaseLayoutItem
    {
    }

    /// <summary>
    /// A separator draws no line in this stub, unlike DevExpress; here it only makes its span fixed
    /// on the vertical axis.
    /// </summary>
    public class SimpleSeparator : BaseLayoutItem
    {
    }

    /// <summary>An item that holds one control.</summary>
    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        public List<BaseLayoutItem> Items { get; } = new List<BaseLayoutItem>();
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public bool GroupBordersVisible { get; set; } = true;
        /// <summary>Space between the container's edge and the items; 10 on each side unless set.</summary>
        public Utils.Padding Padding { get; set; } = new Utils.Padding(10, 10, 10, 10);
    }

    public class LayoutCustomizationOptions
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    public class LayoutViewOptions
    {
        public bool UseDefaultDragAndDropRendering { get; set; }
    }

    public class LayoutControl : Control, ISupportInitialize
    {
        /// <summary>Space between an item's edge and its control.</summary>
        private const int ItemSpacing = 2;
        private LayoutControlGroup root;

        public LayoutControlGroup Root
        {
            get => root;
            set { root = value; PerformLayout(); }
        }

        public LayoutCustomizationOptions OptionsCustomizationForm { get; } = new LayoutCustomizationOptions();
        public LayoutViewOptions OptionsView { get; } = new LayoutViewOptions();

        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit() => PerformLayout();

        private void ItemChanged(object sender, EventArgs e) => PerformLayout();

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (root == null || root.Items.Count == 0) return;
            var pad = root.Padding;
            var designed = new Size(root.Size.Width - pad.Left - pad.Right, root.Size.Height - pad.Top - pad.Bottom);
            var actual = new Size(ClientSize.Width - pad.Left - pad.Right, ClientSize.Height - pad.Top - pad.Bottom);
            if (designed.Width <= 0 || designed.Height <= 0 || actual.Width <= 0 || actual.Height <= 0) return;
            var xs = Axis(designed.Width, actual.Width, root.Items.Select(i => (i.Location.X, i.Size.Width, FixedWidth(i))));
            var ys = Axis(designed.Height, actual.Height, root.Items.Select(i => (i.Location.Y, i.Size.Height, FixedHeight(i))));
            foreach (var item in root.Items)
            {
                item.Changed -= ItemChanged;
                item.Changed += ItemChanged;
            }
            // Only the direct items of Root are placed, so controls inside a nested
            // LayoutControlGroup get no position, unlike DevExpress, which lays out nested groups
            // too.
            foreach (var item in root.Items.OfType<LayoutControlItem>())
            {
                if (item.Control == null) continue;
                // A hidden item keeps its span here and only its control's Visible changes, unlike
                // DevExpress, where a hidden item leaves the layout and its neighbours take up its
                // space.
                item.Control.Visible = item.Visibility == LayoutVisibility.Always || item.Visibility == LayoutVisibility.OnlyInRuntime;
                int left = xs(item.Location.X), top = ys(item.Location.Y);
                int right = xs(item.Location.X + item.Size.Width), bottom = ys(item.Location.Y + item.Size.Height);
                item.Control.Bounds = new Rectangle(pad.Left + left + ItemSpacing, pad.Top + top + ItemSpacing,
                    Math.Max(0, right - left - 2 * ItemSpacing), Math.Max(0, bottom - top - 2 * ItemSpacing));
            }
        }

        private static bool FixedWidth(BaseLayoutItem item) => item.MinSize.Width > 0 && item.MinSize.Width == item.MaxSize.Width;

        private static bool FixedHeight(BaseLayoutItem item) =>
            item.MinSize.Height > 0 && item.MinSize.Height == item.MaxSize.Height
            || item is LayoutControlItem c && (c.Control is LabelControl || c.Control is Button || c.Control is ComboBox || c.Control is CheckBox || c.Control is TextBox t && !t.Multiline)
            || item is SimpleSeparator;

        /// <summary>
        /// Maps designed coordinates on one axis to actual ones. The axis is cut at every item edge;
        /// a span is fixed when an item that is fixed on this axis (and does not cover the whole
        /// axis) covers it; the other spans share the difference in proportion to their length.
        /// </summary>
        private static Func<int, int> Axis(int designed, int actual, IEnumerable<(int start, int length, bool isFixed)> items)
        {
            var list = items.ToList();
            var cuts = list.SelectMany(i => new[] { i.start, i.start + i.length }).Concat(new[] { 0, designed })
                .Where(c => c >= 0 && c <= designed).Distinct().OrderBy(c => c).ToList();
            var spans = new List<(int from, int to, bool isFixed)>();
            for (int k = 0; k + 1 < cuts.Count; k++)
            {
                int from = cuts[k], to = cuts[k + 1];
                bool isFixed = list.Any(i => i.isFixed && i.length < designed && i.start <= from && i.start + i.length >= to);
                spans.Add((from, to, isFixed));
            }
            int free = spans.Where(s => !s.isFixed).Sum(s => s.to - s.from);
            bool proportional = free == 0;
            if (proportional) free = designed;
            int extra = actual - designed;
            return position =>
            {
                double result = 0;
                foreach (var span in spans)
                {
                    if (position <= span.from) break;
                    int covered = Math.Min(position, span.to) - span.from;
                    result += covered;
                    if (proportional || !span.isFixed) result += (double)extra * covered / free;
                }
                if (position > designed) result += position - designed;
                return (int)Math.Round(result);
            };
        }
    }
}
