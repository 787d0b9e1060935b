/*
 * Picks the approval step the form runs from flow type, state and the business permissions. It
 * also checks an attachment grid for a purchase order that still lacks a loan bill.
 */
using System;
using System.Windows.Forms;

namespace PurchaseApplyObject
{
    /// <summary>批准时流程走哪一步（frmWorkflow.btnApply_Click 按它选事件）</summary>
    public enum FlowStateEnum
    {
        撤回修改, 初始修改, 初始修改批准返回, 批准修改, 一次纠正密码, 初审纠正密码, 初审废除, 备案启动纠正密码, 终审纠正密码, 后处理, 后处理批准废除,
        待审核退回重新修改, 两节点撤回修改,
        批准, 三节点初始修改, 三节点初始修改批准返回, 批准废除, 三节点一次纠正密码,
        四节点撤回修改, 四节点初始修改, 四节点初始修改批准返回, 四节点批准废除, 四节点一次纠正密码, 四节点初审纠正密码, 备案启动废除, 四节点备案启动纠正密码
    }

    public class FlowState
    {
        /// <summary>
        /// 由流程类型与当前状态得出批准的一步：被退回（2/4/6/8）时为重新申请；各审批节点为批准到下一节点。
        /// 业务的审批权限（BusinessPermissions，"$" 分隔）：“jk&lt;节点&gt;” 附有采购单而尚无借款单（isControl）时，
        /// 在此节点先录借款单；“end&lt;节点&gt;” 此节点的批准即结束流程（废除那一步，状态 10）。没有对应的一步时为 null。
        /// </summary>
        public FlowStateEnum? GetWorkFlowApplyEvent(string permissions, string state, string workflowType, bool isControl, bool hasPurchaseOrders)
        {
            // State 0/1/3 等在第二/三/四节点
            string node = (Array.IndexOf(new[] { "0", "1", "3" }, state) + 2).ToString();
            // Permissions are split on "$", and null counts as none. E.g. "jk2$end3" at state "1"
            // (node 3) gives pay false and close true. A state other than 0, 1 or 3 gives node
            // "1".
            string[] rights = (permissions ?? "").Split('$');
            // pay needs all three: the form's isControl, attached purchase orders, and a jk right
            // for this node.
            bool pay = isControl && hasPurchaseOrders && Array.IndexOf(rights, "jk" + node) >= 0;
            bool close = Array.IndexOf(rights, "end" + node) >= 0;
            // The key joins type and state, e.g. "0:1". close is checked before pay, so a node
            // with both rights ends the flow. Any pair not listed gives null.
            switch (workflowType + ":" + state)
            {
                case "0:0": return close ? FlowStateEnum.批准修改 : pay ? FlowStateEnum.初始修改 : FlowStateEnum.初始修改批准返回;
                case "0:1": return close ? FlowStateEnum.初审废除 : pay ? FlowStateEnum.初审纠正密码 : FlowStateEnum.一次纠正密码;
                case "0:3": return close ? FlowStateEnum.后处理 : pay ? FlowStateEnum.终审纠正密码 : FlowStateEnum.备案启动纠正密码;
                case "0:5": return FlowStateEnum.后处理批准废除;
                case "0:2": case "0:4": case "0:6": case "0:8": return FlowStateEnum.撤回修改;
                case "1:0": return FlowStateEnum.待审核退回重新修改;
                case "1:2": return FlowStateEnum.两节点撤回修改;
                case "2:0": return close ? FlowStateEnum.批准废除 : pay ? FlowStateEnum.三节点初始修改 : FlowStateEnum.三节点初始修改批准返回;
                case "2:1": return FlowStateEnum.三节点一次纠正密码;
                case "2:2": case "2:4": return FlowStateEnum.批准;
                case "3:0": return close ? FlowStateEnum.四节点批准废除 : pay ? FlowStateEnum.四节点初始修改 : FlowStateEnum.四节点初始修改批准返回;
                case "3:1": return close ? FlowStateEnum.备案启动废除 : pay ? FlowStateEnum.四节点初审纠正密码 : FlowStateEnum.四节点一次纠正密码;
                case "3:3": return FlowStateEnum.四节点备案启动纠正密码;
                case "3:2": case "3:4": case "3:6": return FlowStateEnum.四节点撤回修改;
            }
            return null;
        }
    }

    /// <summary>借款控制</summary>
    public class FlowCirculationJKMoney
    {
        /// <summary>附件中有采购单而还没有借款单时，须先录借款单</summary>
        public bool FlowControl(DataGridView accessories)
        {
            bool orders = false, payBill = false;
            foreach (DataGridViewRow r in accessories.Rows)
            {
                // Column 7 of each row is read as the mapping table name. Any BUS_PurchaseOrders
                // row with no BUS_PayBill row makes the result true, and an empty grid gives
                // false.
                orders |= r.Cells[7].Value + "" == "BUS_PurchaseOrders";
                payBill |= r.Cells[7].Value + "" == "BUS_PayBill";
            }
            return orders && !payBill;
        }
    }
}
