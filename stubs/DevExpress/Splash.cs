// Stand-in for DevExpress XtraSplashScreen and XtraWaitForm (not available here): a non-modal wait form shown and closed around long work.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraWaitForm;

namespace DevExpress.XtraWaitForm
{
    /// <summary>A small borderless form with a caption and a description line.</summary>
    public class WaitForm : Form
    {
        private readonly Label _caption = new Label { Dock = DockStyle.Top, Height = 24, Font = new Font(Control.DefaultFont, FontStyle.Bold), TextAlign = ContentAlignment.MiddleLeft };
        private readonly Label _description = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.TopLeft };

        public WaitForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(260, 64);
            Padding = new Padding(12, 8, 12, 8);
            BackColor = SystemColors.Window;
            Controls.Add(_description);
            Controls.Add(_caption);
        }

        public string Caption => _caption.Text;
        public string Description => _description.Text;

        public virtual void SetCaption(string caption)
        {
            _caption.Text = caption;
            _caption.Refresh();
        }

        public virtual void SetDescription(string description)
        {
            _description.Text = description;
            _description.Refresh();
        }
    }
}

namespace DevExpress.XtraSplashScreen
{
    /// <summary>Shows one wait form at a time without blocking the caller; Default is the manager while it is shown.</summary>
    public class SplashScreenManager
    {
        private readonly Form _form;

        private SplashScreenManager(Form form)
        {
            _form = form;
        }

        public static SplashScreenManager Default { get; private set; }

        /// <summary>
        /// useFadeIn and useFadeOut are ignored in this stub, unlike DevExpress, which fades the
        /// form in and out; the form is also shown on the caller's thread, so it repaints only
        /// through the Refresh calls here, whereas DevExpress runs the wait form on a thread of its
        /// own.
        /// </summary>
        public static void ShowForm(Control owner, Type formType, bool useFadeIn, bool useFadeOut)
        {
            CloseForm(false);
            var form = (Form)Activator.CreateInstance(formType);
            var parent = owner?.FindForm() ?? owner as Form;
            if (parent != null && parent.Visible)
            {
                var area = parent.Bounds;
                form.Location = new Point(area.Left + (area.Width - form.Width) / 2, area.Top + (area.Height - form.Height) / 2);
                form.Show(parent);
            }
            else
            {
                form.StartPosition = FormStartPosition.CenterScreen;
                form.Show();
            }
            form.Refresh();
            Default = new SplashScreenManager(form);
        }

        public static void CloseForm(bool throwExceptionIfAlreadyClosed)
        {
            var manager = Default;
            if (manager == null)
            {
                if (throwExceptionIfAlreadyClosed) throw new InvalidOperationException("No wait form is shown.");
                return;
            }
            Default = null;
            manager._form.Close();
            manager._form.Dispose();
        }

        public void SetWaitFormDescription(string description)
        {
            (_form as WaitForm)?.SetDescription(description);
        }
    }
}
