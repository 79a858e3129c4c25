// Stand-in for CABDevExpress (not available here): the dock manager smart part info and a workspace showing each smart part in a floating window.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CABDevExpress.SmartPartInfos;
using DevExpress.XtraBars.Docking;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace CABDevExpress.SmartPartInfos
{
    public class DockManagerSmartPartInfo : ISmartPartInfo
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public DockingStyle Dock { get; set; }

        public Size FloatSize { get; set; }

        public Point FloatLocation { get; set; }
    }
}

namespace CABDevExpress.Workspaces
{
    /// <summary>
    /// Shows each smart part (a Control) filling a window owned by the owner form. Closing the window
    /// only hides it; Close(smartPart) closes it for good.
    /// </summary>
    public class DockManagerWorkspace : IWorkspace
    {
        private readonly Form _owner;
        private readonly Dictionary<object, Form> _windows = new Dictionary<object, Form>();

        public DockManagerWorkspace(Form owner)
        {
            _owner = owner;
        }

        /// <summary>The window showing the smart part; null when it was never shown (or was closed).</summary>
        public Form GetWindow(object smartPart)
        {
            return _windows.TryGetValue(smartPart, out Form window) && !window.IsDisposed ? window : null;
        }

        public void Show(object smartPart)
        {
            var info = (smartPart as ISmartPartInfoProvider)?.GetSmartPartInfo(typeof(DockManagerSmartPartInfo));
            Show(smartPart, info);
        }

        public void Show(object smartPart, ISmartPartInfo info)
        {
            var control = smartPart as Control ?? throw new ArgumentException("A smart part must be a Control.", nameof(smartPart));
            Form window = GetWindow(smartPart);
            if (window == null)
            {
                var layout = info as DockManagerSmartPartInfo;
                window = new Form
                {
                    Text = info?.Title ?? string.Empty,
                    Owner = _owner,
                    ShowInTaskbar = false,
                    FormBorderStyle = FormBorderStyle.SizableToolWindow
                };
                if (layout != null && layout.Dock == DockingStyle.Float)
                {
                    window.StartPosition = FormStartPosition.Manual;
                    window.Location = layout.FloatLocation;
                    if (!layout.FloatSize.IsEmpty)
                    {
                        window.ClientSize = layout.FloatSize;
                    }
                }
                control.Dock = DockStyle.Fill;
                window.Controls.Add(control);
                window.FormClosing += (sender, e) =>
                {
                    if (e.CloseReason == CloseReason.UserClosing && _windows.ContainsKey(smartPart))
                    {
                        e.Cancel = true;
                        ((Form)sender).Hide();
                    }
                };
                _windows[smartPart] = window;
            }
            window.Show();
            window.Activate();
        }

        /// <summary>Closes the smart part's window for good; the smart part itself is left to its owner.</summary>
        public void Close(object smartPart)
        {
            Form window = GetWindow(smartPart);
            _windows.Remove(smartPart);
            if (window != null)
            {
                window.Controls.Remove((Control)smartPart);
                window.Close();
                window.Dispose();
            }
        }
    }
}
