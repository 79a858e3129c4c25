// Stand-in for DevExpress XtraTab (not available here): a WinForms tab control whose page changes raise SelectedPageChanged.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public enum TabHeaderLocation { Top, Bottom, Left, Right }

    public enum TabOrientation { Default, Horizontal, Vertical }

    public class PageAppearance
    {
        public AppearanceObject Header { get; } = new AppearanceObject();
        public AppearanceObject HeaderActive { get; } = new AppearanceObject();
    }

    public class XtraTabPage : TabPage
    {
        public PageAppearance Appearance { get; } = new PageAppearance();

        /// <summary>
        /// The image is stored but never drawn in this stub, unlike DevExpress, which shows it in
        /// the page header.
        /// </summary>
        public Image Image { get; set; }

        /// <summary>A disabled page cannot be selected and its controls are disabled.</summary>
        public bool PageEnabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }
    }

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private TabHeaderLocation _headerLocation;
        private TabOrientation _headerOrientation;
        private XtraTabPage _shownPage;

        public event TabPageChangedEventHandler SelectedPageChanged;

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set { SelectedTab = value; }
        }

        public TabHeaderLocation HeaderLocation
        {
            get { return _headerLocation; }
            set
            {
                _headerLocation = value;
                Alignment = value == TabHeaderLocation.Left ? TabAlignment.Left : value == TabHeaderLocation.Right ? TabAlignment.Right : value == TabHeaderLocation.Bottom ? TabAlignment.Bottom : TabAlignment.Top;
                ApplyHeaderLayout();
            }
        }

        /// <summary>Horizontal headers on a side are drawn here, with the pages' header colours.</summary>
        public TabOrientation HeaderOrientation
        {
            get { return _headerOrientation; }
            set { _headerOrientation = value; ApplyHeaderLayout(); }
        }

        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ResumeLayout(false);
        }

        private void ApplyHeaderLayout()
        {
            var side = Alignment == TabAlignment.Left || Alignment == TabAlignment.Right;
            Multiline = Multiline || side;
            if (side && _headerOrientation == TabOrientation.Horizontal)
            {
                SizeMode = TabSizeMode.Fixed;
                ItemSize = new Size(26, 150);
                DrawMode = TabDrawMode.OwnerDrawFixed;
            }
            else
            {
                DrawMode = TabDrawMode.Normal;
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            var page = TabPages[e.Index];
            var selected = e.Index == SelectedIndex;
            var appearance = (page as XtraTabPage)?.Appearance;
            var header = appearance == null ? null : selected ? appearance.HeaderActive : appearance.Header;
            var color = !page.Enabled ? SystemColors.GrayText : header != null && header.Options.UseForeColor ? header.ForeColor : ForeColor;
            e.Graphics.FillRectangle(selected ? SystemBrushes.Window : SystemBrushes.Control, e.Bounds);
            var bounds = Rectangle.Inflate(e.Bounds, -4, 0);
            TextRenderer.DrawText(e.Graphics, page.Text, Font, bounds, color, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            base.OnDrawItem(e);
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            if (e.TabPage != null && !e.TabPage.Enabled)
                e.Cancel = true;
            base.OnSelecting(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            var page = SelectedTabPage;
            var previous = _shownPage;
            _shownPage = page;
            if (page != null && page != previous)
                SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(previous, page));
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (_shownPage == null) _shownPage = SelectedTabPage;
        }
    }
}
