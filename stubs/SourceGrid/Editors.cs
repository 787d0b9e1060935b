// Stand-in for SourceGrid 4's cell editors (outside code no registry serves), written from its callers in src/.
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace SourceGrid.Cells.Editors
{
    /// <summary>Edits a cell's value of one type in a TextBox shown over the cell.</summary>
    public class EditorBase
    {
        public EditorBase(Type valueType) { ValueType = valueType; }

        public Type ValueType { get; }
        /// <summary>When true, an empty text gives a null Value.</summary>
        public bool AllowNull { get; set; }
        public EditableMode EditableMode { get; set; } = EditableMode.Default;

        internal virtual Control CreateControl(object value, string typed)
        {
            EditTextBox t = new EditTextBox { BorderStyle = BorderStyle.FixedSingle };
            t.Text = typed ?? ToDisplay(value);
            t.SelectionStart = typed != null ? t.Text.Length : 0;
            t.SelectionLength = typed != null ? 0 : t.Text.Length;
            return t;
        }

        internal virtual bool TryGetValue(Control control, out object value) { return TryConvert(control.Text, out value); }

        internal virtual string ToDisplay(object value) { return Convert.ToString(value); }

        /// <summary>Converts typed text to ValueType (current culture, then invariant); false when it does not convert.</summary>
        internal bool TryConvert(string text, out object value)
        {
            value = null;
            if (ValueType == typeof(string) || ValueType == null) { value = text.Length == 0 && AllowNull ? null : text; return true; }
            if (text.Trim().Length == 0) return AllowNull;
            foreach (CultureInfo culture in new[] { CultureInfo.CurrentCulture, CultureInfo.InvariantCulture })
                try { value = Convert.ChangeType(text.Trim(), ValueType, culture); return true; }
                catch (FormatException) { }
                catch (InvalidCastException) { }
                catch (OverflowException) { }
            return false;
        }

        private class EditTextBox : TextBox
        {
            protected override bool IsInputKey(Keys keyData)
            {
                return (keyData & Keys.KeyCode) == Keys.Enter || (keyData & Keys.KeyCode) == Keys.Escape || base.IsInputKey(keyData);
            }
        }
    }

    /// <summary>Creates the editor for a value type: a DateTimePicker for DateTime, a TextBox otherwise.</summary>
    public static class Factory
    {
        public static EditorBase Create(Type type)
        {
            return type == typeof(DateTime) ? new DateEditor() : new EditorBase(type);
        }

        private class DateEditor : EditorBase
        {
            public DateEditor() : base(typeof(DateTime)) { }

            internal override Control CreateControl(object value, string typed)
            {
                DateTime d;
                EditPicker p = new EditPicker { Format = DateTimePickerFormat.Short };
                p.Value = value is DateTime ? (DateTime)value : DateTime.TryParse(Convert.ToString(value), out d) ? d : DateTime.Today;
                return p;
            }

            internal override bool TryGetValue(Control control, out object value)
            {
                value = ((DateTimePicker)control).Value.Date;
                return true;
            }

            internal override string ToDisplay(object value)
            {
                return value is DateTime ? ((DateTime)value).ToShortDateString() : Convert.ToString(value);
            }
        }

        private class EditPicker : DateTimePicker
        {
            protected override bool IsInputKey(Keys keyData)
            {
                return (keyData & Keys.KeyCode) == Keys.Enter || (keyData & Keys.KeyCode) == Keys.Escape || base.IsInputKey(keyData);
            }
        }
    }

    /// <summary>Edits with a ComboBox of standard values; when not exclusive, other text may be typed.</summary>
    public class ComboBox : EditorBase
    {
        private readonly ICollection standardValues;
        private readonly bool exclusive;

        public ComboBox(Type valueType, ICollection standardValues, bool standardValuesExclusive) : base(valueType)
        {
            this.standardValues = standardValues;
            exclusive = standardValuesExclusive;
        }

        internal override Control CreateControl(object value, string typed)
        {
            EditCombo c = new EditCombo { DropDownStyle = exclusive ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown };
            if (standardValues != null) foreach (object o in standardValues) c.Items.Add(o);
            string text = ToDisplay(value);
            int i = c.FindStringExact(text);
            if (i >= 0) c.SelectedIndex = i;
            else if (!exclusive) c.Text = text;
            if (typed != null && !exclusive) { c.Text = typed; c.SelectionStart = typed.Length; }
            return c;
        }

        private class EditCombo : System.Windows.Forms.ComboBox
        {
            // Under mono the list draws no item whose text line is taller than the item, so the items fit the cell's font.
            protected override void OnFontChanged(EventArgs e)
            {
                base.OnFontChanged(e);
                ItemHeight = Math.Max(ItemHeight, TextRenderer.MeasureText("Ag字", Font).Height);
            }

            protected override bool IsInputKey(Keys keyData)
            {
                return (keyData & Keys.KeyCode) == Keys.Enter || (keyData & Keys.KeyCode) == Keys.Escape || base.IsInputKey(keyData);
            }
        }
    }
}
