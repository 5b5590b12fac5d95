// Stand-in for the DevExpress WinForms tab control (DevExpress.XtraTab): a WinForms TabControl that
// shows the pages whose PageVisible is set and raises SelectedPageChanged when the user switches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    /// <summary>
    /// These arguments carry no Page or PrevPage, unlike DevExpress, whose TabPageChangedEventArgs
    /// give the newly selected and the previous page; a handler can read SelectedTabPage instead.
    /// </summary>
    public class TabPageChangedEventArgs : EventArgs
    {
        internal TabPageChangedEventArgs() { }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    /// <summary>A page: its controls are shown while it is the selected one.</summary>
    public class XtraTabPage : Panel
    {
        private bool pageVisible = true;

        internal XtraTabControl Owner { get; set; }
        internal readonly TabPage Tab = new TabPage();

        public XtraTabPage()
        {
            Dock = DockStyle.Fill;
            Tab.Controls.Add(this);
        }

        public bool PageVisible
        {
            get => pageVisible;
            set { pageVisible = value; Owner?.ShowPages(); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Tab.Text = Text;
        }
    }

    public class XtraTabPageCollection : IEnumerable<XtraTabPage>
    {
        private readonly XtraTabControl owner;
        private readonly List<XtraTabPage> pages = new List<XtraTabPage>();

        internal XtraTabPageCollection(XtraTabControl owner) { this.owner = owner; }

        /// <summary>The page at index among all pages, shown or not.</summary>
        public XtraTabPage this[int index] => pages[index];

        public void AddRange(XtraTabPage[] range)
        {
            foreach (var page in range)
            {
                page.Owner = owner;
                pages.Add(page);
            }
            owner.ShowPages();
        }

        public IEnumerator<XtraTabPage> GetEnumerator() => pages.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => pages.GetEnumerator();
    }

    public class XtraTabControl : Control, ISupportInitialize
    {
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        private XtraTabPage selected;
        private bool showing;

        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
            Controls.Add(tabs);
            tabs.SelectedIndexChanged += (s, e) =>
            {
                if (showing) return;
                Select(TabPages.FirstOrDefault(p => p.Tab == tabs.SelectedTab));
            };
        }

        public XtraTabPageCollection TabPages { get; }

        public XtraTabPage SelectedTabPage
        {
            get => selected;
            set
            {
                if (value != null && value.PageVisible && tabs.TabPages.Contains(value.Tab)) tabs.SelectedTab = value.Tab;
                Select(value);
            }
        }

        public event TabPageChangedEventHandler SelectedPageChanged;

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        private void Select(XtraTabPage page)
        {
            if (page == selected) return;
            selected = page;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs());
        }

        /// <summary>Shows the pages whose PageVisible is set, in their order, keeping the selection when it is still shown.</summary>
        internal void ShowPages()
        {
            showing = true;
            tabs.TabPages.Clear();
            foreach (var page in TabPages)
                if (page.PageVisible) tabs.TabPages.Add(page.Tab);
            showing = false;
            if (selected != null && selected.PageVisible && tabs.TabPages.Contains(selected.Tab)) tabs.SelectedTab = selected.Tab;
            else Select(tabs.SelectedTab == null ? null : TabPages.FirstOrDefault(p => p.Tab == tabs.SelectedTab));
        }
    }
}
