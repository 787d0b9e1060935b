/*
 * A combo box that draws each DataRowView item as side-by-side columns, and a small dialog that
 * uses it to pick one row of a DataTable. The dialog binds the table's DefaultView so items are
 * DataRowView, which OnDrawItem relies on. On OK the chosen item is left in RowData.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Workflow
{
    /// <summary>多列下拉框：每一项按 ColumnWidths（";" 分隔的像素宽）画出行的各列</summary>
    public class MultiColumnComboBox : ComboBox
    {
        public string ColumnWidths { get; set; } = "";

        public MultiColumnComboBox()
        {
            // OwnerDrawFixed is what makes the control call OnDrawItem; DropDownList blocks free
            // text.
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            // Index -1, e.g. no current item, gets only the background.
            if (e.Index < 0) return;
            DataRowView row = (DataRowView)Items[e.Index];
            string[] widths = ColumnWidths.Split(';');
            int x = e.Bounds.X;
            for (int i = 0; i < row.Row.ItemArray.Length; i++)
            {
                // Missing or empty width entries fall back to 80. With "120;;60" and four columns
                // the widths are 120, 80, 60, 80; a non-numeric entry throws FormatException here.
                int w = i < widths.Length && widths[i].Length > 0 ? int.Parse(widths[i]) : 80;
                // Concatenating with "" turns null into empty text.
                TextRenderer.DrawText(e.Graphics, row[i] + "", e.Font, new Rectangle(x, e.Bounds.Y, w, e.Bounds.Height), e.ForeColor, TextFormatFlags.Left);
                x += w;
            }
        }
    }

    /// <summary>品种选择：确定后 RowData 为选中的行</summary>
    public class frmMultiColumnComboBox : Form
    {
        public MultiColumnComboBox multiColumnComboBox1 = new MultiColumnComboBox();
        public DataRowView RowData;
        private Button btnSubmit = new Button();
        private Button btnCancel = new Button();

        public frmMultiColumnComboBox(DataTable source, string valueMember, string displayMember)
        {
            Text = "选择品种";
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(440, 90);
            multiColumnComboBox1.SetBounds(5, 12, 430, 21);
            multiColumnComboBox1.DropDownWidth = 430;
            multiColumnComboBox1.DataSource = source.DefaultView;
            multiColumnComboBox1.ValueMember = valueMember;
            multiColumnComboBox1.DisplayMember = displayMember;
            btnSubmit.SetBounds(260, 52, 80, 27);
            btnSubmit.Text = "确定";
            btnSubmit.Click += delegate
            {
                // as yields null when nothing is selected, which keeps the dialog open.
                RowData = multiColumnComboBox1.SelectedItem as DataRowView;
                if (RowData == null)
                {
                    MessageBox.Show("请选择品种！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                DialogResult = DialogResult.OK;
            };
            btnCancel.SetBounds(350, 52, 80, 27);
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { multiColumnComboBox1, btnSubmit, btnCancel });
            // Keeps the combo box 5 pixels from each side as the form resizes.
            Resize += delegate { multiColumnComboBox1.Width = ClientSize.Width - 10; };
        }
    }
}
