// Stand-in for DevAge.Drawing (outside code no registry serves), written from its callers in src/.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DevAge.Drawing
{
    public enum ContentAlignment { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    public enum ControlDrawStyle { Normal, Hot, Pressed, Disabled }

    /// <summary>A cell border: bottom/right lines, or all four sides (raised look: light top/left, dark bottom/right).</summary>
    public struct RectangleBorder
    {
        internal Color Light, Dark;
        internal int Width;
        internal DashStyle Dash;
        internal bool AllSides;

        public static readonly RectangleBorder NoBorder = new RectangleBorder();

        internal RectangleBorder(Color color, int width, bool allSides)
        {
            Light = Dark = color; Width = width; Dash = DashStyle.Solid; AllSides = allSides;
        }

        public static RectangleBorder CreateRaisedBorder(int width, Color lightColor, Color darkColor)
        {
            RectangleBorder b = new RectangleBorder(darkColor, width, true);
            b.Light = lightColor;
            return b;
        }

        public void SetColor(Color color) { Light = Dark = color; }

        public void SetWidth(int width) { Width = width; }

        public RectangleBorder SetDashStyle(DashStyle dashStyle) { Dash = dashStyle; return this; }

        internal void Draw(Graphics g, Rectangle r)
        {
            if (Width <= 0 || r.Width <= 0 || r.Height <= 0) return;
            for (int i = 0; i < Width; i++)
            {
                int x1 = r.Left + i, y1 = r.Top + i, x2 = r.Right - 1 - i, y2 = r.Bottom - 1 - i;
                using (Pen dark = new Pen(Dark) { DashStyle = Dash })
                {
                    g.DrawLine(dark, x1, y2, x2, y2);
                    g.DrawLine(dark, x2, y1, x2, y2);
                }
                if (AllSides)
                    using (Pen light = new Pen(Light) { DashStyle = Dash })
                    {
                        g.DrawLine(light, x1, y1, x2, y1);
                        g.DrawLine(light, x1, y1, x1, y2);
                    }
            }
        }
    }
}

namespace DevAge.Drawing.VisualElements
{
    /// <summary>The background of a column header: a colour, a border and a draw style.</summary>
    public class ColumnHeader
    {
        public Color BackColor { get; set; } = SystemColors.Control;
        public RectangleBorder Border { get; set; } = RectangleBorder.CreateRaisedBorder(1, SystemColors.ControlLightLight, SystemColors.ControlDark);
        public ControlDrawStyle Style { get; set; } = ControlDrawStyle.Normal;

        internal void Draw(Graphics g, Rectangle r)
        {
            if (r.Width <= 0 || r.Height <= 0) return;
            Color back = BackColor.IsEmpty ? SystemColors.Control : BackColor;
            if (Style == ControlDrawStyle.Normal || Style == ControlDrawStyle.Hot)
                using (LinearGradientBrush b = new LinearGradientBrush(r, ControlPaint.LightLight(back), back, LinearGradientMode.Vertical))
                    g.FillRectangle(b, r);
            else
                using (SolidBrush b = new SolidBrush(Style == ControlDrawStyle.Disabled ? ControlPaint.Light(back, 0.3f) : back))
                    g.FillRectangle(b, r);
            RectangleBorder border = Border;
            if (Style == ControlDrawStyle.Pressed && border.AllSides)
            {   // pressed: the raised border is drawn sunken
                Color c = border.Light; border.Light = border.Dark; border.Dark = c;
            }
            border.Draw(g, r);
        }
    }
}
