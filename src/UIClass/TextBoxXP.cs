/*
 * A TextBox that adds two settable colors, BorderColor defaulting to black and HotColor to red.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Workflow.UIClass
{
    /// <summary>带边框色、焦点色设置的文本框</summary>
    public class TextBoxXP : TextBox
    {
        public Color BorderColor { get; set; } = Color.Black;
        public Color HotColor { get; set; } = Color.Red;
    }
}
