/*
 * Gives several names to one numeric value so that different forms can share the same codes. It
 * covers flow types 0–3, the role of whoever opens a flow, workflow states and workflow
 * categories. Because aliases share values, ToString on such a value may return any one of its
 * names.
 */
namespace PurchaseApplyObject
{
    /// <summary>
    /// 流程类型。各文件对同一种流程用不同的名字，同一流程的名字取同一值（= WorkflowType / FolwType）。
    /// </summary>
    public enum FlowType
    {
        // 0 五节点采购流程 WFPurchaseApply
        NoReturn = 0, 采购 = 0, Begin = 0, 四流程 = 0, CollecteData = 0, 产品申请流程 = 0, 采购流程 = 0, CapitalExpenditure = 0,
        // 1 两节点流程 WFTellSecret
        AsReturn = 1, TELLSECRET = 1, TellSecret = 1, 三流程 = 1, LifeDecide = 1, 采购申请 = 1, 日常申请 = 1, Merchandise = 1,
        // 2 三节点流程 WFCommonly
        Commonly = 2, 通用 = 2, 两流程 = 2, OneLevel = 2, 权限申请单 = 2, 销售流程 = 2, FacilityEstablished = 2,
        // 3 四节点流程（无表单模式）WFFour
        Four = 3, WIFI = 3, 四流程_无表单模式 = 3, TwoLevel = 3, 委外订单流程 = 3, 财务流程 = 3, Expense = 3
    }

    /// <summary>打开流程者的角色；同一节点的名字取同一值。</summary>
    public enum Role
    {
        Null = 0,
        /// <summary>
        /// Roles 1–4 act on the nodes waiting at State 0, 1, 3 and 5 respectively, the same states
        /// FlowState and FlowAdmin use.
        /// </summary>
        登记人 = 1, ProductManager = 1, DepManager = 1,          // 第二节点（State 0）
        产品主管 = 2, GeneralManager = 2, Financier = 2,         // 第三节点（State 1）
        总经理 = 3, Finance = 3, Manager = 3,                    // 第四节点（State 3）
        行政人员 = 4, PurchasingManager = 4, Presiden = 4,       // 第五节点（State 5）
        发起人 = 5, Normal = 5,                                  // 发起人（新流程、被退回的流程）
        访问者 = 6, BidReview = 6,                               // 只能查看（含已结束的流程）
        管理员 = 7,
        经办人 = 8, 部门经理 = 9, 产品经理 = 10, 财务经理 = 11, 信息部 = 12
    }

    /// <summary>流程状态（GetFlowEnd 与 State 比较）</summary>
    public enum WorkflowState
    {
        /// <summary>
        /// FlowState treats 0, 1, 3 and 5 as nodes awaiting approval, and 2, 4, 6 and 8 as
        /// returned. FlowAdmin's reject sets 10.
        /// </summary>
        Purchase = 0, Generate = 1, SecondPurchase = 2, SupervisorAudit = 3, Upload = 4, Factory = 5, StatementIng = 6,
        Closing = 7, DesignatoryPayments = 10
    }

    /// <summary>流程类别（= WorkflowType）</summary>
    public enum WorkflowCategory
    {
        FormalPaymentApplication = 0, FormalMemo = 1, FormalOutlay = 2, FormalOutStorage = 3
    }
}
