// Stand-in for the host program's shared tab control (not available here): a tab control whose page headers show a state.
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraTab;

namespace LANNOLOR.Amelia.SharedComponents.UserControls
{
    /// <summary>A page's state shows as a marker before its caption; Disabled disables the page.</summary>
    public class TabControlDX : XtraTabControl
    {
        private readonly Dictionary<XtraTabPage, TabPageState> _states = new Dictionary<XtraTabPage, TabPageState>();
        private readonly Dictionary<XtraTabPage, string> _captions = new Dictionary<XtraTabPage, string>();

        public TabControlDX()
        {
        }

        public TabControlDX(IContainer container)
        {
            container.Add(this);
        }

        public enum TabPageState { Normal, Information, Ok, Error, Disabled }

        public void SetTabPageState(XtraTabPage page, TabPageState state)
        {
            var caption = GetTabPageCaption(page);
            _captions[page] = caption;
            _states[page] = state;
            page.Text = Marker(state) + caption;
            page.PageEnabled = state != TabPageState.Disabled;
            Invalidate();
        }

        public TabPageState GetTabPageState(XtraTabPage page)
        {
            TabPageState state;
            return _states.TryGetValue(page, out state) ? state : TabPageState.Normal;
        }

        /// <summary>The page's caption without the state marker.</summary>
        private string GetTabPageCaption(XtraTabPage page)
        {
            string caption;
            return _captions.TryGetValue(page, out caption) && page.Text == Marker(_states[page]) + caption ? caption : page.Text;
        }

        private static string Marker(TabPageState state)
        {
            switch (state)
            {
                case TabPageState.Information: return "ℹ ";
                case TabPageState.Ok: return "✔ ";
                case TabPageState.Error: return "✖ ";
                default: return string.Empty;
            }
        }
    }
}
