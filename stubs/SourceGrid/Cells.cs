// Stand-in for SourceGrid 4's cells, views and controllers (outside code no registry serves), written from its callers in src/.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevAge.Drawing;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;
using ContentAlignment = DevAge.Drawing.ContentAlignment;

namespace SourceGrid.Cells
{
    /// <summary>A cell: a value drawn with a view, an optional editor, controllers for its events, spans.</summary>
    public class Cell
    {
        internal Grid grid;
        internal RowInfo rowInfo;
        internal int column;
        private object value;
        private Views.IView view;
        private int rowSpan = 1, columnSpan = 1;
        private Image image;
        internal readonly List<ControllerBase> Controllers = new List<ControllerBase>();

        public Cell() { }
        public Cell(object value) { this.value = value; }
        public Cell(object value, EditorBase editor) { this.value = value; Editor = editor; }

        /// <summary>Setting a different value redraws the cell and raises ValueChanged on its controllers.</summary>
        public object Value
        {
            get { return value; }
            set
            {
                if (Equals(this.value, value)) return;
                this.value = value;
                if (grid != null) { grid.Invalidate(); grid.RaiseValueChanged(this); }
            }
        }

        public Views.IView View { get { return view ?? DefaultView; } set { view = value; if (grid != null) grid.Invalidate(); } }
        internal virtual Views.Cell DefaultView { get { return Views.Cell.Default; } }
        public int RowSpan { get { return rowSpan; } set { rowSpan = Math.Max(1, value); if (grid != null) grid.Changed(); } }
        public int ColumnSpan { get { return columnSpan; } set { columnSpan = Math.Max(1, value); if (grid != null) grid.Changed(); } }
        public string ToolTipText { get; set; }
        public EditorBase Editor { get; set; }
        public Image Image { get { return image; } set { image = value; if (grid != null) grid.Invalidate(); } }

        public void AddController(ControllerBase controller)
        {
            if (controller != null && !Controllers.Contains(controller)) Controllers.Add(controller);
        }

        internal Position Position { get { return new Position(rowInfo.Index, column); } }

        internal string DisplayText { get { return Editor != null ? Editor.ToDisplay(value) : Convert.ToString(value); } }

        /// <summary>Built-in reaction to a click, before the controllers' Click.</summary>
        internal virtual void OnClickInternal(CellContext context) { }

        internal void Draw(Graphics g, Rectangle r, Font gridFont, bool selected, bool focused, Selection.SelectionBase sel)
        {
            Views.Cell v = View as Views.Cell ?? DefaultView;
            v.DrawBackground(g, r);
            if (selected || focused)
                using (SolidBrush b = new SolidBrush(focused ? sel.FocusBackColor : sel.BackColor)) g.FillRectangle(b, r);
            Rectangle content = Rectangle.Inflate(r, -2, -1);
            if (image != null)
            {
                int w = Math.Min(image.Width, content.Width), h = Math.Min(image.Height, content.Height);
                string text = DisplayText;
                int x = string.IsNullOrEmpty(text) ? content.Left + (content.Width - w) / 2 : content.Left;
                g.DrawImage(image, new Rectangle(x, content.Top + (content.Height - h) / 2, w, h));
                if (!string.IsNullOrEmpty(text)) content = Rectangle.FromLTRB(content.Left + w + 2, content.Top, content.Right, content.Bottom);
            }
            DrawContent(g, content, v, v.GetFont(gridFont));
            v.DrawBorder(g, r);
        }

        internal virtual void DrawContent(Graphics g, Rectangle r, Views.Cell v, Font font)
        {
            v.DrawText(g, r, DisplayText, font);
        }
    }

    public class ColumnHeader : Cell
    {
        public ColumnHeader(object value) : base(value) { }
        /// <summary>Kept for the callers, who all turn it off; this grid never sorts.</summary>
        public bool AutomaticSortEnabled { get; set; } = true;
        internal override Views.Cell DefaultView { get { return Views.ColumnHeader.Default; } }
    }

    public class Link : Cell
    {
        public Link(object value) : base(value) { }
        internal override Views.Cell DefaultView { get { return Views.Link.Default; } }
    }

    /// <summary>A check box holding a bool Value; a click toggles it (raising ValueChanged).</summary>
    public class CheckBox : Cell
    {
        public CheckBox(string caption, bool? checkedValue) : base(checkedValue) { Caption = caption; }
        public string Caption { get; set; }

        internal override void OnClickInternal(CellContext context)
        {
            Value = !(Value is bool && (bool)Value);
        }

        internal override void DrawContent(Graphics g, Rectangle r, Views.Cell v, Font font)
        {
            int size = Math.Min(13, Math.Min(r.Width, r.Height));
            if (size <= 2) return;
            bool hasCaption = !string.IsNullOrEmpty(Caption);
            int x = hasCaption ? r.Left : r.Left + (r.Width - size) / 2;
            Rectangle box = new Rectangle(x, r.Top + (r.Height - size) / 2, size, size);
            ControlPaint.DrawCheckBox(g, box, ButtonState.Flat | (Value is bool && (bool)Value ? ButtonState.Checked : ButtonState.Normal));
            if (hasCaption) v.DrawText(g, Rectangle.FromLTRB(box.Right + 3, r.Top, r.Right, r.Bottom), Caption, font);
        }
    }
}

namespace SourceGrid.Cells.Views
{
    public interface IView
    {
        Color ForeColor { get; set; }
        Color BackColor { get; set; }
        Font Font { get; set; }
        ContentAlignment TextAlignment { get; set; }
        bool WordWrap { get; set; }
        TrimmingMode TrimmingMode { get; set; }
        RectangleBorder Border { get; set; }
    }

    /// <summary>How a cell looks: colours, font, alignment, wrapping, trimming, border.</summary>
    public class Cell : IView
    {
        internal static readonly Cell Default = new Cell();

        public Color ForeColor { get; set; } = SystemColors.WindowText;
        public Color BackColor { get; set; } = SystemColors.Window;
        public Font Font { get; set; }
        public ContentAlignment TextAlignment { get; set; } = ContentAlignment.MiddleLeft;
        public bool WordWrap { get; set; }
        public TrimmingMode TrimmingMode { get; set; } = TrimmingMode.Char;
        public RectangleBorder Border { get; set; } = new RectangleBorder(Color.FromArgb(208, 215, 229), 1, false);

        internal virtual Font GetFont(Font gridFont) { return Font ?? gridFont; }

        internal virtual void DrawBackground(Graphics g, Rectangle r)
        {
            if (BackColor.A > 0) using (SolidBrush b = new SolidBrush(BackColor)) g.FillRectangle(b, r);
        }

        internal virtual void DrawBorder(Graphics g, Rectangle r) { Border.Draw(g, r); }

        internal void DrawText(Graphics g, Rectangle r, string text, Font font)
        {
            if (string.IsNullOrEmpty(text) || r.Width <= 0 || r.Height <= 0) return;
            int a = (int)TextAlignment;
            using (StringFormat f = new StringFormat())
            using (SolidBrush b = new SolidBrush(ForeColor))
            {
                f.Alignment = (StringAlignment)(a % 3);
                f.LineAlignment = (StringAlignment)(a / 3);
                f.Trimming = TrimmingMode == TrimmingMode.Word ? StringTrimming.EllipsisWord
                    : TrimmingMode == TrimmingMode.Char ? StringTrimming.EllipsisCharacter : StringTrimming.None;
                if (!WordWrap) f.FormatFlags |= StringFormatFlags.NoWrap;
                g.DrawString(text, font, b, r, f);
            }
        }
    }

    /// <summary>A header: drawn with its Background (DevAge VisualElements.ColumnHeader), bold-ready, centred.</summary>
    public class ColumnHeader : Cell
    {
        internal static new readonly ColumnHeader Default = new ColumnHeader();

        public ColumnHeader()
        {
            BackColor = SystemColors.Control;
            TextAlignment = ContentAlignment.MiddleCenter;
            Border = RectangleBorder.NoBorder;
        }

        public DevAge.Drawing.VisualElements.ColumnHeader Background { get; set; } = new DevAge.Drawing.VisualElements.ColumnHeader();

        internal override void DrawBackground(Graphics g, Rectangle r) { Background.Draw(g, r); }
    }

    /// <summary>A link: blue, underlined text.</summary>
    public class Link : Cell
    {
        internal static new readonly Link Default = new Link();
        private Font source, underlined;

        public Link() { ForeColor = Color.Blue; }

        internal override Font GetFont(Font gridFont)
        {
            Font f = Font ?? gridFont;
            if (f != source) { source = f; underlined = new Font(f, f.Style | FontStyle.Underline); }
            return underlined;
        }
    }
}

namespace SourceGrid.Cells.Controllers
{
    /// <summary>Receives a cell's events; sender is the cell's CellContext.</summary>
    public abstract class ControllerBase
    {
        public virtual void OnClick(CellContext sender, EventArgs e) { }
        public virtual void OnDoubleClick(CellContext sender, EventArgs e) { }
        public virtual void OnMouseDown(CellContext sender, MouseEventArgs e) { }
        public virtual void OnMouseEnter(CellContext sender, EventArgs e) { }
        public virtual void OnMouseLeave(CellContext sender, EventArgs e) { }
        public virtual void OnValueChanged(CellContext sender, EventArgs e) { }
    }

    /// <summary>Turns the cell's events into .NET events whose sender is the boxed CellContext.</summary>
    public class CustomEvents : ControllerBase
    {
        public event EventHandler Click, DoubleClick, ValueChanged;
        public event MouseEventHandler MouseDown;

        public override void OnClick(CellContext sender, EventArgs e) { Click?.Invoke(sender, e); }
        public override void OnDoubleClick(CellContext sender, EventArgs e) { DoubleClick?.Invoke(sender, e); }
        public override void OnMouseDown(CellContext sender, MouseEventArgs e) { MouseDown?.Invoke(sender, e); }
        public override void OnValueChanged(CellContext sender, EventArgs e) { ValueChanged?.Invoke(sender, e); }
    }

    /// <summary>Makes a cell act as a button: hand cursor, Executed on click.</summary>
    public class Button : ControllerBase
    {
        public event EventHandler Executed;

        public override void OnMouseEnter(CellContext sender, EventArgs e) { sender.Grid.Cursor = Cursors.Hand; }
        public override void OnMouseLeave(CellContext sender, EventArgs e) { sender.Grid.Cursor = Cursors.Default; }
        public override void OnClick(CellContext sender, EventArgs e) { Executed?.Invoke(sender, e); }
    }

    /// <summary>Shows the cell's ToolTipText while the mouse rests on it.</summary>
    public class ToolTipText : ControllerBase
    {
        public static readonly ToolTipText Default = new ToolTipText();

        public override void OnMouseEnter(CellContext sender, EventArgs e) { sender.Grid.ShowToolTip(sender.Cell.ToolTipText); }
        public override void OnMouseLeave(CellContext sender, EventArgs e) { sender.Grid.HideToolTip(); }
    }
}
