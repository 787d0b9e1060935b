// Stand-in for SourceGrid 4's selection (outside code no registry serves), written from its callers in src/.
using System.Collections.Generic;
using System.Drawing;
using DevAge.Drawing;

namespace SourceGrid.Selection
{
    /// <summary>The selected ranges (whole rows in Row mode, cells in Cell mode) and the focused cell.</summary>
    public class SelectionBase
    {
        private readonly Grid grid;
        internal readonly List<Rectangle> ranges = new List<Rectangle>(); // X = column, Y = row
        private RectangleBorder border;

        internal SelectionBase(Grid grid)
        {
            this.grid = grid;
            border = new RectangleBorder(SystemColors.Highlight, 1, true);
        }

        public bool EnableMultiSelection { get; set; } = true;
        public Color BackColor { get; set; } = Color.FromArgb(60, SystemColors.Highlight);
        public Color FocusBackColor { get; set; } = Color.FromArgb(90, SystemColors.Highlight);
        public RectangleBorder Border { get { return border; } set { border = value; grid.Invalidate(); } }

        internal bool HasFocus { get; private set; }
        internal Position ActivePosition { get; private set; }

        public RangeRegion GetSelectionRegion() { return new RangeRegion(new List<Rectangle>(ranges)); }

        /// <summary>Clears the selection; the focused cell stays when mantainFocus is true.</summary>
        public void ResetSelection(bool mantainFocus)
        {
            ranges.Clear();
            if (!mantainFocus) HasFocus = false;
            grid.Invalidate();
        }

        public void SelectRow(int row, bool select)
        {
            Rectangle r = new Rectangle(0, row, grid.Columns.Count, 1);
            ranges.RemoveAll(x => x.Top <= row && x.Bottom > row && x.Left == 0 && x.Width == r.Width && x.Height == 1);
            if (select)
            {
                if (!EnableMultiSelection) ranges.Clear();
                ranges.Add(r);
            }
            grid.Invalidate();
        }

        /// <summary>Moves the focus to the cell (and selects it, or its row in Row mode), scrolling it into view.</summary>
        public void Focus(Position position, bool resetSelection)
        {
            if (resetSelection) ranges.Clear();
            ActivePosition = position;
            HasFocus = true;
            Rectangle r = RangeOf(position);
            if (!ranges.Contains(r)) ranges.Add(r);
            grid.ShowCell(position);
            grid.Invalidate();
        }

        public void FocusRow(int row) { Focus(new Position(row, grid.FirstVisibleColumn()), true); }

        internal void Clear() { ranges.Clear(); HasFocus = false; }

        internal bool IsSelected(Position p)
        {
            foreach (Rectangle r in ranges) if (r.Contains(p.Column, p.Row)) return true;
            return false;
        }

        /// <summary>A mouse click: plain selects one, Ctrl toggles one more, Shift extends from the focused cell.</summary>
        internal void ClickSelect(Position p, bool ctrl, bool shift)
        {
            Rectangle r = RangeOf(p);
            if (EnableMultiSelection && shift && HasFocus)
            {
                Rectangle a = RangeOf(ActivePosition);
                ranges.Clear();
                ranges.Add(Rectangle.Union(a, r));
                grid.Invalidate();
                return;
            }
            if (EnableMultiSelection && ctrl)
            {
                if (ranges.Remove(r)) { ActivePosition = p; HasFocus = true; grid.Invalidate(); return; }
                ranges.Add(r);
                ActivePosition = p;
                HasFocus = true;
                grid.Invalidate();
                return;
            }
            Focus(p, true);
        }

        private Rectangle RangeOf(Position p)
        {
            Cells.Cell cell = grid.CellAt(p);
            int rs = cell == null ? 1 : cell.RowSpan, cs = cell == null ? 1 : cell.ColumnSpan;
            return grid.Mode == GridSelectionMode.Row
                ? new Rectangle(0, p.Row, grid.Columns.Count, rs)
                : new Rectangle(p.Column, p.Row, cs, rs);
        }
    }
}
