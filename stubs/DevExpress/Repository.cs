// Stand-in for DevExpress XtraEditors repository items and editor helpers (not available here): the editors' settings objects, buttons, items and event arguments.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Ellipsis, Combo, DropDown, Glyph }

    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public enum BestFitMode { None, BestFit, BestFitResizePopup }

    public class EditorButton
    {
        internal EditorButtonCollection Collection;

        public EditorButton() : this(ButtonPredefines.Ellipsis)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }

        /// <summary>The button's position in its editor's Buttons.</summary>
        public int Index => Collection == null ? -1 : Collection.IndexOf(this);

        internal bool OpensPopup => Kind == ButtonPredefines.Combo || Kind == ButtonPredefines.DropDown;
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        /// <summary>True while the only button is the editor's own default one, which the first added button replaces.</summary>
        internal bool HoldsDefault;

        internal event EventHandler Changed;

        public void AddRange(EditorButton[] buttons)
        {
            foreach (var button in buttons)
                Add(button);
        }

        protected override void InsertItem(int index, EditorButton item)
        {
            if (HoldsDefault)
            {
                HoldsDefault = false;
                base.ClearItems();
                index = 0;
            }
            item.Collection = this;
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Collection = null;
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            foreach (var button in this)
                button.Collection = null;
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button)
        {
            Button = button;
        }

        public EditorButton Button { get; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText)
        {
            Value = value;
            DisplayText = displayText;
        }

        public object Value { get; }
        public string DisplayText { get; set; }
    }

    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    /// <summary>A combo box's items; kept in text order when the owner is Sorted.</summary>
    public class ComboBoxItemCollection : Collection<object>
    {
        private readonly RepositoryItemComboBox _owner;

        public ComboBoxItemCollection(RepositoryItemComboBox owner)
        {
            _owner = owner;
        }

        public void AddRange(IEnumerable items)
        {
            foreach (var item in items)
                Add(item);
        }

        protected override void InsertItem(int index, object item)
        {
            if (_owner.Sorted)
            {
                index = 0;
                while (index < Count && string.Compare(Convert.ToString(this[index]), Convert.ToString(item), StringComparison.CurrentCulture) <= 0)
                    index++;
            }
            base.InsertItem(index, item);
        }
    }

    public class LookUpColumnInfo
    {
        public LookUpColumnInfo()
        {
        }

        public LookUpColumnInfo(string fieldName, string caption)
        {
            FieldName = fieldName;
            Caption = caption;
        }

        public string FieldName { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; } = 100;
        public bool Visible { get; set; } = true;
    }

    public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
    {
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>An editor's settings. Changes reach the editor through PropertiesChanged, once at EndInit while initialising.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private int _initCount;

        public RepositoryItem()
        {
            Appearance.Changed += (s, e) => OnPropertiesChanged();
        }

        public event EventHandler EditValueChanged;

        internal event EventHandler PropertiesChanged;

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public void BeginInit()
        {
            _initCount++;
        }

        public void EndInit()
        {
            if (_initCount > 0 && --_initCount == 0)
                OnPropertiesChanged();
        }

        internal void RaiseEditValueChanged(object sender)
        {
            EditValueChanged?.Invoke(sender, EventArgs.Empty);
        }

        protected void OnPropertiesChanged()
        {
            if (_initCount == 0)
                PropertiesChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private char _passwordChar;
        private bool _useSystemPasswordChar;
        private string _nullText = string.Empty;

        public char PasswordChar
        {
            get { return _passwordChar; }
            set { _passwordChar = value; OnPropertiesChanged(); }
        }

        public bool UseSystemPasswordChar
        {
            get { return _useSystemPasswordChar; }
            set { _useSystemPasswordChar = value; OnPropertiesChanged(); }
        }

        /// <summary>Shown while the value is null.</summary>
        public string NullText
        {
            get { return _nullText; }
            set { _nullText = value ?? string.Empty; OnPropertiesChanged(); }
        }

        public bool NullValuePromptShowForEmptyValue { get; set; }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles _textEditStyle;

        public RepositoryItemButtonEdit()
        {
            Buttons.Changed += (s, e) => OnPropertiesChanged();
        }

        public event ButtonPressedEventHandler ButtonClick;

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        public TextEditStyles TextEditStyle
        {
            get { return _textEditStyle; }
            set { _textEditStyle = value; OnPropertiesChanged(); }
        }

        internal void RaiseButtonClick(object sender, ButtonPressedEventArgs e)
        {
            ButtonClick?.Invoke(sender, e);
        }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox()
        {
            Items = new ComboBoxItemCollection(this);
        }

        public ComboBoxItemCollection Items { get; }
        public bool Sorted { get; set; }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        private object _dataSource;

        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; OnPropertiesChanged(); }
        }

        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public BestFitMode BestFitMode { get; set; }

        /// <summary>0: the popup takes the columns' width (at least the editor's).</summary>
        public int PopupFormWidth { get; set; }

        /// <summary>The listed rows: the DataTable's (or DataView's) row views.</summary>
        internal DataView Rows => DataSource as DataView ?? (DataSource as DataTable)?.DefaultView;

        /// <summary>One column a field of the data source.</summary>
        public void PopulateColumns()
        {
            // Only a DataTable or DataView yields rows and columns in this stub, unlike the
            // LookUpEdit, which also lists other bound lists such as a list of objects.
            Columns.Clear();
            if (Rows == null) return;
            foreach (DataColumn column in Rows.Table.Columns)
                Columns.Add(new LookUpColumnInfo(column.ColumnName, column.Caption));
        }

        /// <summary>Sizes each column to its widest text and returns the visible columns' total width.</summary>
        public int BestFit()
        {
            var font = Appearance.Font ?? Control.DefaultFont;
            foreach (var column in Columns)
            {
                var width = TextRenderer.MeasureText(column.Caption ?? string.Empty, font).Width;
                if (Rows != null && Rows.Table.Columns.Contains(column.FieldName))
                    foreach (DataRowView row in Rows)
                        width = Math.Max(width, TextRenderer.MeasureText(Convert.ToString(row[column.FieldName]), font).Width);
                column.Width = width + 12;
            }
            return Columns.Where(c => c.Visible).Sum(c => c.Width);
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string _caption = string.Empty;

        public event EventHandler CheckedChanged;

        public string Caption
        {
            get { return _caption; }
            set { _caption = value ?? string.Empty; OnPropertiesChanged(); }
        }

        internal void RaiseCheckedChanged(object sender)
        {
            CheckedChanged?.Invoke(sender, EventArgs.Empty);
        }
    }
}
