/*
 * Base form for list windows whose constructor adds the shared SourceGrid grid to Controls for
 * derived forms to use.
 */
using System.Windows.Forms;

namespace Workflow
{
    /// <summary>列表窗体的基类：单据列表 gridStockBillList 已建好并加入窗体。</summary>
    public class frmList : Form
    {
        protected SourceGrid.Grid gridStockBillList = new SourceGrid.Grid();

        public frmList()
        {
            Controls.Add(gridStockBillList);
        }
    }
}
