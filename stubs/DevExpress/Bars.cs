// Stand-in for DevExpress WinForms bars and ribbon (DevExpress.XtraBars, DevExpress.XtraBars.Ribbon):
// a ribbon drawn with plain WinForms controls (a tab per page, a box per group, a button per item)
// whose buttons raise the items' ItemClick. Only the members this project uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemLinkAlignment { Default, Left, Right }

    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }

        public BarItem Item { get; }
    }

    /// <summary>The owner of a ribbon's items; items made in code are given it.</summary>
    public class BarManager
    {
    }

    public class BarItemImageOptions
    {
        public Image Image { get; set; }
        public Image LargeImage { get; set; }
        public int LargeImageIndex { get; set; } = -1;
        public DefaultBoolean AllowGlyphSkinning { get; set; }
    }

    /// <summary>A command of a ribbon or menu.</summary>
    public class BarItem : Component
    {
        private string caption = "";
        private bool enabled = true;
        private BarItemVisibility visibility;

        /// <summary>Raised when the caption, the state or the visibility change, for the controls that show the item.</summary>
        internal event EventHandler Changed;

        public string Caption { get => caption; set { caption = value ?? ""; OnChanged(); } }
        public bool Enabled { get => enabled; set { enabled = value; OnChanged(); } }
        public BarItemVisibility Visibility { get => visibility; set { visibility = value; OnChanged(); } }
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Stored only: every item gets the same button whatever this style, unlike DevExpress,
        /// where Large gives a large button and the small styles give small ones.
        /// </summary>
        public RibbonItemStyles RibbonStyle { get; set; }
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();

        public event ItemClickEventHandler ItemClick;

        internal bool IsShown => visibility == BarItemVisibility.Always || visibility == BarItemVisibility.OnlyInRuntime;

        /// <summary>What a click on the item's control does.</summary>
        internal virtual void PerformClick(Control source)
        {
            if (enabled) ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }

        private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    public class BarButtonItem : BarItem
    {
        public BarButtonItem() { }

        /// <summary>
        /// The manager is ignored here; in DevExpress this constructor gives the item to that
        /// manager, whose Items then include it.
        /// </summary>
        public BarButtonItem(BarManager manager, string caption) { Caption = caption; }
    }

    /// <summary>A caption shown in a status bar.</summary>
    public class BarStaticItem : BarItem
    {
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) { Item = item; }

        internal BarItem Item { get; }
    }

    /// <summary>An item that opens a drop-down menu of other items.</summary>
    public class BarSubItem : BarItem
    {
        private readonly List<BarItem> links = new List<BarItem>();

        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();

        public void AddItem(BarItem item) => links.Add(item);

        internal override void PerformClick(Control source)
        {
            if (!Enabled) return;
            var menu = new ContextMenuStrip();
            var items = new List<BarItem>();
            foreach (var info in LinksPersistInfo) items.Add(info.Item);
            items.AddRange(links);
            foreach (var item in items)
            {
                if (item == null || !item.IsShown) continue;
                var target = item;
                var entry = new ToolStripMenuItem(item.Caption, item.ImageOptions.Image) { Enabled = item.Enabled };
                entry.Click += (s, e) => target.PerformClick(source);
                menu.Items.Add(entry);
            }
            if (menu.Items.Count == 0) menu.Items.Add(new ToolStripMenuItem("(vacío)") { Enabled = false });
            menu.Closed += (s, e) => source.BeginInvoke((Action)menu.Dispose);
            menu.Show(source, new Point(0, source.Height));
        }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    [Flags]
    public enum RibbonItemStyles { Default = 0, Large = 1, SmallWithText = 2, SmallWithoutText = 4, All = 7 }

    public class RibbonPageGroup : Component
    {
        /// <summary>
        /// A plain list, so Add returns nothing, whereas the DevExpress collection returns the new
        /// BarItemLink.
        /// </summary>
        public List<BarItem> ItemLinks { get; } = new List<BarItem>();
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class RibbonPage : Component
    {
        public List<RibbonPageGroup> Groups { get; } = new List<RibbonPageGroup>();
        public string Name { get; set; }
        public string Text { get; set; }
    }

    public class RibbonSearchEditItem
    {
        public BarItemLinkAlignment Alignment { get; set; }
        public int EditWidth { get; set; }
        public int Id { get; set; }
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();
    }

    public class RibbonQuickAccessToolbar
    {
        /// <summary>
        /// Stored only, since no quick access toolbar is drawn.
        /// </summary>
        public bool ShowCustomizeItem { get; set; }
    }

    /// <summary>
    /// The ribbon: one tab per page, one box per group of the page, one button per item of the
    /// group. Clicking a button raises the item's ItemClick; a sub item opens its menu.
    /// </summary>
    public class RibbonControl : Control, ISupportInitialize
    {
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        private bool built;

        public RibbonControl()
        {
            Dock = DockStyle.Top;
            Height = 130;
            Controls.Add(tabs);
        }

        public BarItemImageOptions ApplicationButtonImageOptions { get; } = new BarItemImageOptions();
        public BarItem ExpandCollapseItem { get; } = new BarButtonItem();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public ImageCollection LargeImages { get; set; }
        public BarManager Manager { get; } = new BarManager();
        public int MaxItemId { get; set; }
        public List<RibbonPage> Pages { get; } = new List<RibbonPage>();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public RibbonSearchEditItem SearchEditItem { get; } = new RibbonSearchEditItem();
        public RibbonQuickAccessToolbar Toolbar { get; } = new RibbonQuickAccessToolbar();

        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit()
        {
            // Pages, groups and items added after the handle exists show only when EndInit runs
            // again, unlike the DevExpress ribbon, which shows such changes at once.
            if (IsHandleCreated) Build();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!built) Build();
        }

        /// <summary>Lays out the pages, groups and items as they are now.</summary>
        private void Build()
        {
            built = true;
            tabs.SuspendLayout();
            foreach (TabPage old in tabs.TabPages) old.Dispose();
            tabs.TabPages.Clear();
            foreach (var page in Pages)
            {
                var tab = new TabPage(page.Text ?? page.Name ?? "");
                var row = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
                foreach (var group in page.Groups)
                {
                    if (!group.Visible) continue;
                    var box = new GroupBox { Text = group.Text ?? "", AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Padding = new Padding(3, 0, 3, 0) };
                    var buttons = new FlowLayoutPanel { Location = new Point(3, 16), AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false };
                    foreach (var item in group.ItemLinks) buttons.Controls.Add(MakeButton(item));
                    box.Controls.Add(buttons);
                    row.Controls.Add(box);
                }
                tab.Controls.Add(row);
                tabs.TabPages.Add(tab);
            }
            tabs.ResumeLayout();
        }

        private Button MakeButton(BarItem item)
        {
            var button = new Button
            {
                AutoSize = true,
                MinimumSize = new Size(64, 60),
                FlatStyle = FlatStyle.Flat,
                TextImageRelation = TextImageRelation.ImageAboveText,
                Image = item.ImageOptions.LargeImage ?? LargeImages?.Get(item.ImageOptions.LargeImageIndex) ?? item.ImageOptions.Image,
            };
            button.FlatAppearance.BorderSize = 0;
            void Show()
            {
                button.Text = item.Caption + (item is BarSubItem ? " ▾" : "");
                button.Enabled = item.Enabled;
                button.Visible = item.IsShown;
            }
            Show();
            EventHandler changed = (s, e) => Show();
            item.Changed += changed;
            button.Disposed += (s, e) => item.Changed -= changed;
            button.Click += (s, e) => item.PerformClick(button);
            return button;
        }
    }

    /// <summary>A form with a ribbon.</summary>
    public class RibbonForm : Form
    {
        public RibbonForm() { IconOptions = new FormIconOptions(this); }

        public FormIconOptions IconOptions { get; }
    }
}
