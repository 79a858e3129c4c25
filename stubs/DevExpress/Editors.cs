// Stand-in for DevExpress XtraEditors (not available here): WinForms controls with the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public class XtraForm : Form
    {
    }

    /// <summary>
    /// Inherits the plain WinForms Button, so it has none of the skin, image or appearance settings
    /// that DevExpress's SimpleButton, a skinned control of its own, provides.
    /// </summary>
    public class SimpleButton : Button
    {
    }

    public class LabelControl : Label
    {
        private LabelAutoSizeMode _autoSizeMode;

        public LabelControl()
        {
            AutoSize = true;
            Appearance.Changed += (s, e) => ApplyAppearance();
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return _autoSizeMode; }
            // Only Default and Horizontal turn on auto-size here, and Vertical just turns it off.
            // In DevExpress, Vertical wraps the text and grows the label's height to fit it.
            set { _autoSizeMode = value; AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; }
        }

        private void ApplyAppearance()
        {
            if (Appearance.Font != null) Font = Appearance.Font;
            if (!Appearance.ForeColor.IsEmpty) ForeColor = Appearance.ForeColor;
            if (!Appearance.BackColor.IsEmpty) BackColor = Appearance.BackColor;
            var align = Appearance.TextOptions.HAlignment;
            TextAlign = align == HorzAlignment.Center ? ContentAlignment.MiddleCenter : align == HorzAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
        }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public PanelControl()
        {
            BorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>
        /// Nothing in the panel reads this LookAndFeel, so setting it changes nothing about how the
        /// panel is drawn. In DevExpress, LookAndFeel picks the skin or style the panel is painted
        /// with.
        /// </summary>
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ResumeLayout(false);
        }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Properties.PropertiesChanged += (s, e) => ApplyProperties();
        }

        public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();

        public bool AutoSizeInLayoutControl { get; set; }

        /// <summary>The check state as a bool; setting it sets Checked.</summary>
        public object EditValue
        {
            // The getter always gives a bool here. DevExpress's CheckEdit returns its Properties'
            // ValueChecked or ValueUnchecked value, which are true and false by default but can be
            // set to other values.
            get { return Checked; }
            set { Checked = value != null && value != DBNull.Value && Convert.ToBoolean(value); }
        }

        public event EventHandler EditValueChanged
        {
            add { Properties.EditValueChanged += value; }
            remove { Properties.EditValueChanged -= value; }
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            Properties.RaiseCheckedChanged(this);
            Properties.RaiseEditValueChanged(this);
        }

        private void ApplyProperties()
        {
            Text = Properties.Caption;
            if (Properties.Appearance.Font != null) Font = Properties.Appearance.Font;
            if (!Properties.Appearance.ForeColor.IsEmpty) ForeColor = Properties.Appearance.ForeColor;
        }
    }

    /// <summary>A text box with the editor's value; subclasses add buttons and popups.</summary>
    public class TextEdit : Panel
    {
        protected readonly TextBox Box = new TextBox { Dock = DockStyle.Fill };
        private object _editValue;
        private bool _syncing;
        private ToolTip _toolTip;
        private string _toolTipText = string.Empty;

        public TextEdit()
        {
            Properties = CreateProperties();
            Properties.PropertiesChanged += (s, e) => ApplyProperties();
            Size = new Size(100, 20);
            Box.TextChanged += Box_TextChanged;
            Controls.Add(Box);
            ApplyProperties();
        }

        public RepositoryItemTextEdit Properties { get; }

        public event EventHandler EditValueChanged
        {
            add { Properties.EditValueChanged += value; }
            remove { Properties.EditValueChanged -= value; }
        }

        public event CustomDisplayTextEventHandler CustomDisplayText;

        /// <summary>The value; setting it shows its display text and raises the change events when it differs.</summary>
        public object EditValue
        {
            get { return _editValue; }
            set
            {
                if (Equals(_editValue, value)) return;
                _editValue = value;
                UpdateDisplayText();
                OnEditValueChanged();
            }
        }

        public override string Text
        {
            get { return Box.Text; }
            set { EditValue = value; }
        }

        public string ToolTip
        {
            get { return _toolTipText; }
            set
            {
                _toolTipText = value ?? string.Empty;
                if (_toolTip == null) _toolTip = new ToolTip();
                _toolTip.SetToolTip(this, _toolTipText);
                _toolTip.SetToolTip(Box, _toolTipText);
            }
        }

        protected virtual bool TextReadOnly => false;

        protected virtual RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemTextEdit();
        }

        protected virtual void OnEditValueChanged()
        {
            Properties.RaiseEditValueChanged(this);
        }

        protected virtual string FormatValue(object value)
        {
            return Convert.ToString(value);
        }

        protected virtual void ApplyProperties()
        {
            Box.PasswordChar = Properties.PasswordChar;
            Box.UseSystemPasswordChar = Properties.UseSystemPasswordChar;
            Box.ReadOnly = TextReadOnly;
            Box.BackColor = Properties.Appearance.BackColor.IsEmpty ? SystemColors.Window : Properties.Appearance.BackColor;
            if (!Properties.Appearance.ForeColor.IsEmpty) Box.ForeColor = Properties.Appearance.ForeColor;
            if (Properties.Appearance.Font != null) Box.Font = Properties.Appearance.Font;
            UpdateDisplayText();
        }

        protected void UpdateDisplayText()
        {
            var text = _editValue == null || _editValue is DBNull ? Properties.NullText : FormatValue(_editValue);
            var args = new CustomDisplayTextEventArgs(_editValue, text);
            CustomDisplayText?.Invoke(this, args);
            _syncing = true;
            Box.Text = args.DisplayText ?? string.Empty;
            _syncing = false;
        }

        private void Box_TextChanged(object sender, EventArgs e)
        {
            if (!_syncing && !Box.ReadOnly && !Equals(_editValue, Box.Text))
            {
                _editValue = Box.Text;
                OnEditValueChanged();
            }
            OnTextChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _toolTip?.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A text edit with editor buttons; a click raises Properties.ButtonClick with the button.</summary>
    public class ButtonEdit : TextEdit
    {
        private readonly List<Button> _buttonControls = new List<Button>();

        public ButtonEdit()
        {
            Properties.Buttons.Add(new EditorButton(DefaultButtonKind));
            Properties.Buttons.HoldsDefault = true;
        }

        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        public event ButtonPressedEventHandler ButtonClick
        {
            add { Properties.ButtonClick += value; }
            remove { Properties.ButtonClick -= value; }
        }

        protected virtual ButtonPredefines DefaultButtonKind => ButtonPredefines.Ellipsis;

        protected override bool TextReadOnly => Properties.TextEditStyle != TextEditStyles.Standard;

        /// <summary>Clicks the button at that index of Properties.Buttons, as the user would.</summary>
        public void PerformClick(int index)
        {
            OnButtonClick(Properties.Buttons[index]);
        }

        protected override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemButtonEdit();
        }

        protected virtual void OnButtonClick(EditorButton button)
        {
            Properties.RaiseButtonClick(this, new ButtonPressedEventArgs(button));
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            Box.Visible = Properties.TextEditStyle != TextEditStyles.HideTextEditor;
            foreach (var control in _buttonControls)
            {
                Controls.Remove(control);
                control.Dispose();
            }
            _buttonControls.Clear();
            foreach (var editorButton in Properties.Buttons)
            {
                var target = editorButton;
                var button = new Button { Dock = DockStyle.Right, Width = 22, TabStop = false, Text = target.OpensPopup ? "▼" : "…" };
                button.Click += (s, e) => OnButtonClick(target);
                _buttonControls.Add(button);
                Controls.Add(button);
            }
            Box.BringToFront();
        }
    }

    /// <summary>A button edit whose Combo button (or a click on its locked text) drops down a list.</summary>
    public abstract class PopupBaseEdit : ButtonEdit
    {
        private ToolStripDropDown _popup;

        protected PopupBaseEdit()
        {
            Box.MouseDown += (s, e) =>
            {
                if (Box.ReadOnly && !IsPopupOpen) ShowPopup();
            };
        }

        public bool IsPopupOpen => _popup != null && _popup.Visible;

        protected override ButtonPredefines DefaultButtonKind => ButtonPredefines.Combo;

        public void ShowPopup()
        {
            ClosePopup();
            var content = CreatePopupContent();
            var host = new ToolStripControlHost(content) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty, Font = content.Font, Size = content.Size };
            _popup = new ToolStripDropDown { Padding = Padding.Empty };
            _popup.Items.Add(host);
            _popup.Show(this, new Point(0, Height));
        }

        public void ClosePopup()
        {
            if (_popup == null) return;
            var popup = _popup;
            _popup = null;
            // Closed only: Mono's message loop may still reach a drop-down that was just closed.
            popup.Close();
        }

        /// <summary>The list shown in the popup; choosing in it sets EditValue via Choose.</summary>
        protected abstract Control CreatePopupContent();

        protected void Choose(object value)
        {
            ClosePopup();
            EditValue = value;
        }

        protected override void OnButtonClick(EditorButton button)
        {
            base.OnButtonClick(button);
            if (button.OpensPopup && !IsPopupOpen) ShowPopup();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) ClosePopup();
            base.Dispose(disposing);
        }
    }

    public class ComboBoxEdit : PopupBaseEdit
    {
        private int _lastIndex = -1;

        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;

        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;

        /// <summary>Index of EditValue in Properties.Items, -1 when it is not there.</summary>
        public int SelectedIndex
        {
            get { return Properties.Items.IndexOf(EditValue); }
            set { EditValue = value < 0 ? null : Properties.Items[value]; }
        }

        public object SelectedItem
        {
            get { return EditValue; }
            set { EditValue = value; }
        }

        protected override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemComboBox();
        }

        protected override void OnEditValueChanged()
        {
            var index = SelectedIndex;
            if (index != _lastIndex)
            {
                _lastIndex = index;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
            SelectedValueChanged?.Invoke(this, EventArgs.Empty);
            base.OnEditValueChanged();
        }

        protected override Control CreatePopupContent()
        {
            var list = new ListBox { IntegralHeight = false, BorderStyle = BorderStyle.FixedSingle, Font = Font };
            list.Items.AddRange(Properties.Items.ToArray());
            list.SelectedIndex = SelectedIndex;
            // The drop-down list is at most ten rows high whatever the Properties say. DevExpress
            // sizes its drop-down from the DropDownRows setting.
            list.Size = new Size(Width, Math.Max(1, Math.Min(Properties.Items.Count, 10)) * list.ItemHeight + 4);
            list.MouseClick += (s, e) =>
            {
                if (list.SelectedIndex >= 0) Choose(list.SelectedItem);
            };
            return list;
        }
    }

    public class LookUpEdit : PopupBaseEdit
    {
        public new RepositoryItemLookUpEdit Properties => (RepositoryItemLookUpEdit)base.Properties;

        protected override bool TextReadOnly => true;

        protected override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemLookUpEdit();
        }

        /// <summary>A chosen row shows its first field unless CustomDisplayText says otherwise.</summary>
        protected override string FormatValue(object value)
        {
            // Here EditValue holds the chosen DataRowView itself, and its first column is shown as
            // the text. In DevExpress, EditValue is the value of the ValueMember field, and the
            // text comes from the DisplayMember field.
            var row = value as DataRowView;
            return row != null && row.Row.Table.Columns.Count > 0 ? Convert.ToString(row.Row[0]) : base.FormatValue(value);
        }

        protected override Control CreatePopupContent()
        {
            var list = new ListView { Font = Font, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false, HeaderStyle = ColumnHeaderStyle.Nonclickable };
            var rows = Properties.Rows;
            var columns = Properties.Columns.Where(c => c.Visible).ToList();
            if (columns.Count == 0 && rows != null)
                columns = rows.Table.Columns.Cast<DataColumn>().Select(c => new LookUpColumnInfo(c.ColumnName, c.Caption)).ToList();
            foreach (var column in columns)
                list.Columns.Add(column.Caption, column.Width);
            if (rows != null)
                foreach (DataRowView row in rows)
                {
                    var texts = columns.Select(c => rows.Table.Columns.Contains(c.FieldName) ? Convert.ToString(row[c.FieldName]) : string.Empty).ToArray();
                    var item = new ListViewItem(texts) { Tag = row };
                    list.Items.Add(item);
                    item.Selected = EditValue is DataRowView chosen && chosen.Row == row.Row;
                }
            var width = Properties.PopupFormWidth > 0 ? Properties.PopupFormWidth : Math.Max(Width, columns.Sum(c => c.Width) + 24);
            list.Size = new Size(width, Math.Min(list.Items.Count + 2, 12) * (Font.Height + 6));
            list.MouseClick += (s, e) =>
            {
                if (list.SelectedItems.Count > 0) Choose(list.SelectedItems[0].Tag);
            };
            return list;
        }
    }

    /// <summary>Panel1 or Panel2 of a SplitContainerControl.</summary>
    public class SplitGroupPanel
    {
        private readonly SplitContainerControl _owner;
        private readonly bool _first;

        internal SplitGroupPanel(SplitContainerControl owner, bool first)
        {
            _owner = owner;
            _first = first;
        }

        private SplitterPanel Panel => _first ? _owner.InnerPanel1 : _owner.InnerPanel2;

        public Control.ControlCollection Controls => Panel.Controls;

        public Padding Padding
        {
            get { return Panel.Padding; }
            set { Panel.Padding = value; }
        }

        public string Text
        {
            get { return Panel.Text; }
            set { Panel.Text = value; }
        }

        /// <summary>The least size of this panel, kept as far as the container's size allows.</summary>
        public int MinSize
        {
            get { return _first ? _owner.MinSize1 : _owner.MinSize2; }
            set
            {
                if (_first) _owner.MinSize1 = value;
                else _owner.MinSize2 = value;
                _owner.ApplySplit();
            }
        }
    }

    public class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        private int _splitterPosition = 100;
        private bool _applying;
        internal int MinSize1 = 25;
        internal int MinSize2 = 25;

        public SplitContainerControl()
        {
            Panel1 = new SplitGroupPanel(this, true);
            Panel2 = new SplitGroupPanel(this, false);
            SplitterMoved += (s, e) =>
            {
                if (!_applying) _splitterPosition = SplitterDistance;
            };
        }

        public new SplitGroupPanel Panel1 { get; }
        public new SplitGroupPanel Panel2 { get; }
        internal SplitterPanel InnerPanel1 => base.Panel1;
        internal SplitterPanel InnerPanel2 => base.Panel2;

        /// <summary>True: panels side by side; false: one above the other.</summary>
        public bool Horizontal
        {
            get { return Orientation == Orientation.Vertical; }
            set { Orientation = value ? Orientation.Vertical : Orientation.Horizontal; ApplySplit(); }
        }

        /// <summary>The size of Panel1.</summary>
        public int SplitterPosition
        {
            get { return SplitterDistance; }
            set { _splitterPosition = value; ApplySplit(); }
        }

        void ISupportInitialize.BeginInit()
        {
            SuspendLayout();
        }

        void ISupportInitialize.EndInit()
        {
            ResumeLayout(false);
            ApplySplit();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ApplySplit();
        }

        /// <summary>Applies the wanted position and least sizes as far as the present size allows.</summary>
        internal void ApplySplit()
        {
            var total = (Horizontal ? Width : Height) - SplitterWidth;
            if (total < 2 || _applying) return;
            _applying = true;
            try
            {
                var min2 = Math.Min(MinSize2, total / 2);
                var min1 = Math.Min(MinSize1, total - min2);
                Panel1MinSize = 0;
                Panel2MinSize = 0;
                SplitterDistance = Math.Max(min1, Math.Min(_splitterPosition, total - min2));
                Panel1MinSize = min1;
                Panel2MinSize = min2;
            }
            finally
            {
                _applying = false;
            }
        }
    }

    /// <summary>Message boxes; tests answer through Answer instead of a window. Every message is kept in Shown.</summary>
    public static class XtraMessageBox
    {
        public static Func<string, string, MessageBoxButtons, DialogResult> Answer;

        public static readonly List<string> Shown = new List<string>();

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            lock (Shown)
                Shown.Add(text);
            var answer = Answer;
            // Without an Answer hook, this falls back to the standard WinForms MessageBox, so no
            // skinned DevExpress message form appears. Recording each text in Shown is also
            // something DevExpress does not do.
            return answer != null ? answer(text, caption, buttons) : MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
        }
    }
}
