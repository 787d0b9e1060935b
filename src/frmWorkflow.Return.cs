/*
 * Implements the reject ("return") action of the workflow form, plus a few buttons that open
 * helper windows. btnReject_Click first runs rights checks and confirmation dialogs, which also
 * choose between returning to the starter ("yes") and returning to the previous handler ("no"). It
 * then creates a workflow instance for the current FlowType and collects a review opinion. It sets
 * State and the person fields on a fresh WorkflowObject and raises a role-specific reject handler.
 * After that it notifies the admins, updates the monitoring list, writes purchase-order logs for
 * cgsq flows and runs document processing before closing. PurductOrderApplyLog writes those logs
 * per product. The other buttons open modeless forms, guarded by entries in
 * OnlyInstantiated._OnlyList.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Workflow.Runtime;
using System.Workflow.Runtime.Hosting;
using System.Workflow.Activities;

using PurchaseApply;
using TellSecret;
using CommonlyMode;
using FourWorkFlow;
using PurchaseApplyObject;

using CommonControl;

namespace Workflow
{
   /// <summary>
   /// frmWorkflow: ***工作流实例化界面
   /// </summary>
	public partial class frmWorkflow : System.Windows.Forms.Form, IWfCommunication,TellCommunication,CommonlyCommunication,FourInterface
	{  
      /// <summary>
      /// PurductOrderApplyLog: 产品组退回时保持采购单价

      /// </summary>
      /// <param name="IsApply">是否保持</param>
      /// <param name="paramRoleType">操作人角色，为了工作统计</param>
      private void PurductOrderApplyLog(string IsApply,string paramRoleType)
      {
          //用于判断产品组是否能修改这张采购单的单价
          System.Data.DataTable dtMy = (System.Data.DataTable) _getProductRighsts(cfrmWorkflow_LoginID + "$");
          
          

          // Maps column 0 of each rights row to column 1. A repeated key is overwritten, so the
          // last row wins. Only key presence is tested later; a DBNull in column 1 becomes an
          // empty string, which is still non-null.
          Hashtable ht = new Hashtable();
          foreach(System.Data.DataRow dr in dtMy.Rows)
          {
              ht[dr[0].ToString()] = dr[1].ToString();
          }


          // The product query is built as a gb2312 XML string: a data root holding one type
          // element and one params element per purchase-order attachment. For example, orders 101
          // and 102 produce two params elements. With no such attachments only the type element is
          // sent.
          string _querylog = "<?xml version=\"1.0\" encoding=\"gb2312\" ?>";
          _querylog += "<data>";

          
          _querylog += "<type type=\"0\" />";

          //采购单类
          for (int _J = 0; _J < dataAccessories.Rows.Count; _J++)
          {
              // Column 7 of each attachment row holds the source table name, and column 4 holds
              // the record key. Only rows from BUS_PurchaseOrders add an order id.
              if (dataAccessories.Rows[_J].Cells[7].Value.ToString() == "BUS_PurchaseOrders")
              {
                  _querylog += "<params ordersid=\"" + dataAccessories.Rows[_J].Cells[4].Value.ToString()  + "\"  />";
              }
          }

          _querylog += "</data>";

          // The returned list holds one Products entry per product on the queried orders, each
          // carrying its Ordersid and Productid.
          ProductsList plist = ProductsList.GetProductsAllPurchase(_querylog);
          
          foreach (Products p in plist)
          {
              // Hashtable returns null for a missing key, so only products listed in the login's
              // rights table get a row. An order with three permitted products therefore gets
              // three saved rows, each with the product id as its remark.
              if (ht[p.Productid] != null)
              {


                  //审批、填写，再保存
                  new PurchaseOrdersApplyList
                  {
                      // Each saved row is tied to the order, the form's role value and the login
                      // id. Sign1 and Sign2 are copied unchanged from the two parameters.
                      Ordersid = p.Ordersid,
                      Rolevalue = cfrmWorkflow_WorkflowObject.RoleValue,
                      Workperson = cfrmWorkflow_LoginID,
                      Workremark = p.Productid,
                      Sign1 = IsApply, //是否保持
                      Sign2 = paramRoleType    //操作人的角色，用于统计工作
                  }.Save();
              }
          }
      }
      /// <summary>
      /// Runs the whole reject sequence, returning early at each point where a rights check fails,
      /// a dialog is cancelled or event delivery fails. Only a path that passes every check reaches
      /// the notification, logging, document processing and Close at the end.
      /// </summary>
      private void btnReject_Click(object sender, System.EventArgs e)
      {
          // Cashier (CHUNA) rejection of a cgsq-prefixed flow must first have both the
          // purchase-application and the pay-bill rights checks pass; if either reports failure,
          // nothing below runs and the flow stays where it is.
          if (cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign.ToLower().IndexOf("cgsq") == 0 && cfrmWorkflow_WorkflowObject.RoleValue.ToUpper() == "CHUNA")
          {
              bool success = false;

              // success is passed by ref and set by the handler; it starts false so an unhandled
              // rights check counts as a refusal.
              _validatedRights("cgsqd.OppositionApply", ref success, true);
              if (!success)
              {
                  return;
              }

              // The same success variable carries into the second check. Both checks must pass
              // before the reject continues.
              _validatedRights("paybill.OppositionApply", ref success, true);
              if (!success)
              {
                  return;
              }
          }

          // jklc-prefixed flows rejected by the cashier need only the pay-bill rights check to pass.
          if (cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign.ToLower().IndexOf("jklc") == 0 && cfrmWorkflow_WorkflowObject.RoleValue.ToUpper() == "CHUNA")
          {
              // The jklc check is independent of the cgsq check above it, since a TypeSign can
              // begin with only one of the two prefixes.
              bool success = false;

              _validatedRights("paybill.OppositionApply", ref success, true);
              if (!success)
              {
                  return;
              }
          }

          // _WorkflowObject is the object handed to the workflow event through args.
          // cfrmWorkflow_WorkflowObject is the form's current object and is only read below, for
          // states, persons and the state list.
          WorkflowObject _WorkflowObject = AddObjectToForm();

          // The login becomes FromPerson, and CurrentlyPerson defaults to the starter. The "no"
          // branches below overwrite CurrentlyPerson, SourcePerson and NextPersion. Every other
          // path leaves the starter as the current person, which is what the monitoring update
          // later receives.
          _WorkflowObject.FromPerson = cfrmWorkflow_LoginID;
          _WorkflowObject.CurrentlyPerson = _WorkflowObject.StartPerson;

          //ReturnMode的值为空值，则表示流程退回未 选择进行分支 YES表示退回到开始状态，NO表示退回到上一个状态继续执行.

          string ReturnMode = "";


          DialogResult returninfo;
          // A "<@Many>" marker in CurrentlyPerson prompts an extra confirmation. Answering No ends
          // the click before the cursor, buttons or any state are changed.
          if (cfrmWorkflow_WorkflowObject.CurrentlyPerson.IndexOf("<@Many>") >= 0)
          {
              returninfo = MessageBox.Show("由于当前审核人不仅你一位，一旦流程退回，其他人将不能处理该流程！\n请问是否确定将该流程退回？\n\n(如果不确定自己操作是否正确，请去电ERP部咨询)", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
              if (returninfo == DialogResult.No)
              {
                  return;
              }
          }

          // TellSecret flows skip the branch dialog, so ReturnMode stays empty. The dialog also
          // appears only in states 1, 3 and 5. With an empty ReturnMode, the role branches that
          // test it raise no event, while the DepManager branches do not test it at all.
          if (cfrmWorkflow_WorkflowType != FlowType.TellSecret)
          {
              //如果退回状态为处理 和审核，则弹出窗口
              if (cfrmWorkflow_WorkflowObject.State == 1 || cfrmWorkflow_WorkflowObject.State == 3 || cfrmWorkflow_WorkflowObject.State == 5)
              {
                  // Yes requires the worklfow.ReturnStart right and sets "yes". No requires the
                  // workflow.ReturnBack right and sets "no". Cancel, or a failed check, ends the
                  // click with the UI untouched.
                  returninfo = MessageBox.Show("是否退回到流程申请人？\n点\"是\"退回到流程发起人处\n点\"否\"退回到上一节点处理人\n点\"取消\"则取消退回", "系统提示", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                  if (returninfo == DialogResult.Cancel)
                  {
                      return;
                  }
                  else if (returninfo == DialogResult.Yes)
                  {
                      bool success = false;

                      // The rights check can veto the chosen branch; on failure the click ends before the
                      // cursor or buttons are touched.
                      _validatedRights("worklfow.ReturnStart", ref success, true);

                      if (!success)
                      {
                          return;
                      }

                      ReturnMode = "yes";
                  }
                  else if (returninfo == DialogResult.No)
                  {
                      bool success = false;

                      _validatedRights("workflow.ReturnBack", ref success, true);

                      if (!success)
                      {
                          return;
                      }

                      ReturnMode = "no";
                  }
              }
          }

          // The wait cursor and disabled buttons are restored in each FlowType block right after
          // the instance lookup, before the review dialog opens. Paths that return later leave the
          // UI enabled.
          this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
          SetButtonEnabled(false);

          // The FlowType blocks are separate ifs but test one value, so at most one of them runs.
          // Each block creates an instance of its workflow type, wraps the workflow id and
          // _WorkflowObject in its event-args type, and then looks up the instance by id.
          if (cfrmWorkflow_WorkflowType == FlowType.Begin)
          {
              Type type = typeof(WFPurchaseApply);


              // The created instance is kept in the workflowinstance field. The event below is
              // delivered by WorkflowID, through the args, not through this field.
              workflowinstance = workflowruntime.CreateWorkflow(type);
              WfPurchaseDocumentArgs args = new WfPurchaseDocumentArgs(_WorkflowObject.WorkflowID);



              args.CommonObject = _WorkflowObject;

              // With WaitForIdle set, the runtime delivers the event only once the target instance
              // is idle.
              args.WaitForIdle = true;
              try
              {
                  // GetWorkflow loads the instance by id and throws when it cannot. In that case
                  // the UI is restored, the message, stack trace and source are shown, and the
                  // reject stops before any event is raised.
                  WorkflowInstance i = workflowruntime.GetWorkflow(_WorkflowObject.WorkflowID);
              }
              catch (System.Exception Error)
              {
                  this.Cursor = System.Windows.Forms.Cursors.Default;
                  SetButtonEnabled(true);
                  MessageBox.Show(Error.Message + "\n" + Error.StackTrace + "\n" + Error.Source + "1111111111111");
                  return;
              }
              this.Cursor = System.Windows.Forms.Cursors.Default;
              SetButtonEnabled(true);

              //部门审核
              if (cfrmWorkflow_Role == Role.DepManager)
              {
                  _WorkflowObject.State = 2;

                  // The dialog receives SetReviewIdea as its ReviewIdea delegate. The click
                  // continues only when cfrmWorkflow_ReviewIdeaISCancel is true afterwards;
                  // cfrmWorkflow_ReviewIdea then becomes the Log.
                  frmReviewIdea _frmReviewIdea = new frmReviewIdea();
                  _frmReviewIdea.ReviewIdea = new Del_OneParam(SetReviewIdea);

                  _frmReviewIdea.ShowDialog();

                  if (!this.cfrmWorkflow_ReviewIdeaISCancel)
                  {
                      return;
                  }

                  _WorkflowObject.Log = cfrmWorkflow_ReviewIdea;
                  try
                  {
                      // The handler is called directly with a null sender. If delivery fails, its
                      // message is shown and the click returns, so the admins are not notified and
                      // the form stays open. Other exception types are not caught here.
                      ProductManageReject(null, args);
                  }
                  catch (EventDeliveryFailedException ex)
                  {
                      MessageBox.Show(ex.Message + "\n\n");
                      return;
                  }
              }
                  //总账审核批准
              else if (cfrmWorkflow_Role == Role.Financier)
              {
                  frmReviewIdea _frmReviewIdea = new frmReviewIdea();
                  _frmReviewIdea.ReviewIdea = new Del_OneParam(SetReviewIdea);

                  _frmReviewIdea.ShowDialog();

                  if (!this.cfrmWorkflow_ReviewIdeaISCancel)
                  {
                      return;
                  }

                  _WorkflowObject.Log = cfrmWorkflow_ReviewIdea;
                  //如果是退回到流程申请人，不理是否为特批，直接退回
                  if (ReturnMode == "yes")
                  {
                      _WorkflowObject.State = 4;

                      try
                      {
                          GeneralManagerReject(null, args);
                      }
                      catch (EventDeliveryFailedException ex)
                      {
                          MessageBox.Show(ex.Message + "\n\n");
                          return;
                      }
                  }
                      //如果是上一步处理人
                  else if (ReturnMode == "no")
                  {
                      _WorkflowObject.State = 14;

                      // The state-list lookup uses the form's current State, not the 14 just set
                      // on the new object. A value of "批准" returns the flow to FromPerson. A value
                      // of "返回上一步" walks back through the review log. Any other value leaves the
                      // starter as the current person.
                      if (cfrmWorkflow_WorkflowObject.StateList[cfrmWorkflow_WorkflowObject.State.ToString()].ToString() == "批准")
                      {
                          _WorkflowObject.CurrentlyPerson = cfrmWorkflow_WorkflowObject.FromPerson;
                          _WorkflowObject.SourcePerson = cfrmWorkflow_WorkflowObject.FromPerson;
                          _WorkflowObject.NextPersion = cfrmWorkflow_WorkflowObject.FromPerson;
                      }
                      else if (cfrmWorkflow_WorkflowObject.StateList[cfrmWorkflow_WorkflowObject.State.ToString()].ToString() == "返回上一步")
                      {
                          // Column 1 of the review-log rows gives the person. The BackState entry
                          // decides how far back to go: "批准" takes the second-to-last row and
                          // "返回上一步" the third-to-last. With 5 rows these are indexes 3 and 2, so
                          // the log needs at least 2 or 3 rows respectively.
                          System.Data.DataTable dt = ReviewLogList.GetReviewLogTowName(cfrmWorkflow_WorkflowObject.WorkflowID).Loginfo;
                          if (cfrmWorkflow_WorkflowObject.StateList["BackState"].ToString() == "批准")
                          {
                              _WorkflowObject.CurrentlyPerson = dt.Rows[dt.Rows.Count - 2][1].ToString();
                              _WorkflowObject.SourcePerson = dt.Rows[dt.Rows.Count - 2][1].ToString();
                              _WorkflowObject.NextPersion = dt.Rows[dt.Rows.Count - 2][1].ToString();
                          }
                          if (cfrmWorkflow_WorkflowObject.StateList["BackState"].ToString() == "返回上一步")
                          {
                              _WorkflowObject.CurrentlyPerson = dt.Rows[dt.Rows.Count - 3][1].ToString();
                              _WorkflowObject.SourcePerson = dt.Rows[dt.Rows.Count - 3][1].ToString();
                              _WorkflowObject.NextPersion = dt.Rows[dt.Rows.Count - 3][1].ToString();
                          }
                      }

                      try
                      {
                          GeneralManagerRejectBack(null, args);
                      }
                      catch (EventDeliveryFailedException ex)
                      {
                          MessageBox.Show(ex.Message + "\n\n");
                          return;
                      }
                  }
              }
                  //总经理审核批准
              else if (cfrmWorkflow_Role == Role.Manager)
              {

                  frmReviewIdea _frmReviewIdea = new frmReviewIdea();
                  _frmReviewIdea.ReviewIdea = new Del_OneParam(SetReviewIdea);

                  _frmReviewIdea.ShowDialog();

                  if (!this.cfrmWorkflow_ReviewIdeaISCancel)
                  {
                      return;
                  }

                  _WorkflowObject.Log = cfrmWorkflow_ReviewIdea;
                  if (ReturnMode == "yes")
                  {
                      _WorkflowObject.State = 6;

                      try
                      {
                          FinancingReject(null, args);
                      }
                      catch (EventDeliveryFailedException ex)
                      {
                          MessageBox.Show(ex.Message + "\n\n");
                          return;
                      }
                  }
                      //如果是上一步处理人
                  else if (ReturnMode == "no")
                  {
                      _WorkflowObject.State = 15;

                      if (cfrmWorkflow_WorkflowObject.StateList[cfrmWorkflow_WorkflowObject.State.ToString()].ToString() == "批准")
                      {
                          _WorkflowObject.CurrentlyPerson = cfrmWorkflow_WorkflowObject.FromPerson;
                          _WorkflowObject.SourcePerson = cfrmWorkflow_WorkflowObject.FromPerson;
                          _WorkflowObject.NextPersion = cfrmWorkflow_WorkflowObject.FromPerson;
                      }
                      else if (cfrmWorkflow_WorkflowObject.StateList[cfrmWorkflow_WorkflowObject.State.ToString()].ToString() == "返回上一步")
                      {
                          System.Data.DataTable dt = ReviewLogList.GetReviewLogTowName(cfrmWorkflow_WorkflowObject.WorkflowID).Loginfo;

                          _WorkflowObject.CurrentlyPerson = dt.Rows[dt.Rows.Count - 2][1].ToString();
                          _WorkflowObject.SourcePerson = dt.Rows[dt.Rows.Count - 2][1].ToString();
                          _WorkflowObject.NextPersion = dt.Rows[dt.Rows.Count - 2][1].ToString();
                      }

                      try
                      {
                          FinancingRejectBack(null, args);
                      }
                      catch (EventDeliveryFailedException ex)
                      {
                          MessageBox.Show(ex.Message + "\n\n");
                          return;
                      }
                  }
              }
                  //总裁审核批准
              else if (cfrmWorkflow_Role == Role.Presiden)
              {
                  frmReviewIdea _frmReviewIdea = new frmReviewIdea();
                  _frmReviewIdea.ReviewIdea = new Del_OneParam(SetReviewIdea);

                  _frmReviewIdea.ShowDialog();

                  if (!this.cfrmWorkflow_ReviewIdeaISCancel)
                  {
                      return;
                  }

                  _WorkflowObject.Log = cfrmWorkflow_ReviewIdea;

                  if (ReturnMode == "yes")
                  {
                      _WorkflowObject.State = 8;

                      try
                      {
                          CashierReject(null, args);
                      }
                      catch (EventDeliveryFailedException ex)
                      {
                          MessageBox.Show(ex.Message + "\n\n");
                          return;
                      }
                  }
                      //流程退回上一步状态

                  else if (ReturnMode == "no")
                  {
                      _WorkflowObject.State = 16;

                      _WorkflowObject.CurrentlyPerson = cfrmWorkflow_WorkflowObject.FromPerson;
                      _WorkflowObject.SourcePerson = cfrmWorkflow_WorkflowObject.FromPerson;
                      _WorkflowObject.NextPersion = cfrmWorkflow_WorkflowObject.FromPerson;

                      try
                      {
                          CashierRejectBack(null, args);
                      }
                      catch (EventDeliveryFailedException ex)
                      {
                          MessageBox.Show(ex.Message + "\n\n");
                          return;
                      }
                  }
              }
          }

          // In TellSecret flows, only DepManager raises an event: State 2 with
          // TellProductManageReject. Any other role creates the instance, restores the UI and goes
          // straight on to notification without raising anything.
          if (cfrmWorkflow_WorkflowType == FlowType.TellSecret)
          {
              Type type = typeof(WFTellSecret);

              workflowinstance = workflowruntime.CreateWorkflow(type);
              TellScretDocument args = new TellScretDocument(_WorkflowObject.WorkflowID);



              args.CommonObject = _WorkflowObject;

              args.WaitForIdle = true;
              try
              {
                  WorkflowInstance i = workflowruntime.GetWorkflow(_WorkflowObject.WorkflowID);
              }
              catch (System.Exception Error)
              {
                  this.Cursor = System.Windows.Forms.Cursors.Default;
                  SetButtonEnabled(true);
                  MessageBox.Show(Error.Message + "\n" + Error.StackTrace + "\n" + Error.Source + "1111111111111");
                  return;
              }
              this.Cursor = System.Windows.Forms.Cursors.Default;
              SetButtonEnabled(true);

              //部门审核
              if (cfrmWorkflow_Role == Role.DepManager)
              {
                  _WorkflowObject.State = 2;

                  frmReviewIdea _frmReviewIdea = new frmReviewIdea();
                  _frmReviewIdea.ReviewIdea = new Del_OneParam(SetReviewIdea);

                  _frmReviewIdea.ShowDialog();

                  if (!this.cfrmWorkflow_ReviewIdeaISCancel)
                  {
                      return;
                  }

                  _WorkflowObject.Log = cfrmWorkflow_ReviewIdea;
                  try
                  {
                      TellProductManageReject(null, args);
                  }
                  catch (EventDeliveryFailedException ex)
                  {
                      MessageBox.Show(ex.Message + "\n\n");
                      return;
                  }
              }
          }
          // In Commonly flows, DepManager uses State 2 with CommProductManageReject. Financier
          // "yes" uses State 4 with CommGeneralManagerReject. Financier "no" uses State 11,
          // returns to FromPerson and raises _commGeneralManagerRejcetBack.
          if (cfrmWorkflow_WorkflowType == FlowType.Commonly)
          {
              Type type = typeof(WFCommonly);

              workflowinstance = workflowruntime.CreateWorkflow(type);
              CommonlyDocument args = new CommonlyDocument(_WorkflowObject.WorkflowID);



              args.CommonObject = _WorkflowObject;

              args.WaitForIdle = true;
              try
              {
                  WorkflowInstance i = workflowruntime.GetWorkflow(_WorkflowObject.WorkflowID);
              }
              catch (System.Exception Error)
              {
                  this.Cursor = System.Windows.Forms.Cursors.Default;
                  SetButtonEnabled(true);
                  MessageBox.Show(Error.Message + "\n" + Error.StackTrace + "\n" + Error.Source + "1111111111111");
                  return;
              }
              this.Cursor = System.Windows.Forms.Cursors.Default;
              SetButtonEnabled(true);

              //部门审核
              if (cfrmWorkflow_Role == Role.DepManager)
              {
                  _WorkflowObject.State = 2;

                  frmReviewIdea _frmReviewIdea = new frmReviewIdea();
                  _frmReviewIdea.ReviewIdea = new Del_OneParam(SetReviewIdea);

                  _frmReviewIdea.ShowDialog();

                  if (!this.cfrmWorkflow_ReviewIdeaISCancel)
                  {
                      return;
                  }

                  _WorkflowObject.Log = cfrmWorkflow_ReviewIdea;
                  try
                  {
                      CommProductManageReject(null, args);
                  }
                  catch (EventDeliveryFailedException ex)
                  {
                      MessageBox.Show(ex.Message + "\n\n");
                      return;
                  }
              }

              // This is a separate if rather than an else-if, but Role holds one value, so only
              // one of the two role blocks runs.
              if (cfrmWorkflow_Role == Role.Financier)
              {
                  frmReviewIdea _frmReviewIdea = new frmReviewIdea();
                  _frmReviewIdea.ReviewIdea = new Del_OneParam(SetReviewIdea);

                  _frmReviewIdea.ShowDialog();

                  if (!this.cfrmWorkflow_ReviewIdeaISCancel)
                  {
                      return;
                  }
                  _WorkflowObject.Log = cfrmWorkflow_ReviewIdea;
                  //如果是退回到流程申请人，不理是否为特批，直接退回
                  if (ReturnMode == "yes")
                  {
                      _WorkflowObject.State = 4;

                      try
                      {
                          CommGeneralManagerReject(null, args);
                      }
                      catch (EventDeliveryFailedException ex)
                      {
                          MessageBox.Show(ex.Message + "\n\n");
                          return;
                      }
                  }
                      //如果是上一步处理人
                  else if (ReturnMode == "no")
                  {
                      _WorkflowObject.CurrentlyPerson = cfrmWorkflow_WorkflowObject.FromPerson;
                      _WorkflowObject.SourcePerson = cfrmWorkflow_WorkflowObject.FromPerson;
                      _WorkflowObject.NextPersion = cfrmWorkflow_WorkflowObject.FromPerson;

                      _WorkflowObject.State = 11;

                      try
                      {
                          _commGeneralManagerRejcetBack(null, args);
                      }
                      catch (EventDeliveryFailedException ex)
                      {
                          MessageBox.Show(ex.Message + "\n\n");
                          return;
                      }
                  }
              }
          }
          // In Four flows, DepManager uses State 2. Financier uses State 4 for "yes", or State 12
          // with the same state-list and second-to-last-row choice for "no". Manager uses State 6
          // for "yes", or State 13 with a return to FromPerson for "no".
          if (cfrmWorkflow_WorkflowType == FlowType.Four)
          {
              Type type = typeof(WFFour);

              workflowinstance = workflowruntime.CreateWorkflow(type);
              FourDocument args = new FourDocument(_WorkflowObject.WorkflowID);



              args.CommonObject = _WorkflowObject;

              args.WaitForIdle = true;
              try
              {
                  WorkflowInstance i = workflowruntime.GetWorkflow(_WorkflowObject.WorkflowID);
              }
              catch (System.Exception Error)
              {
                  this.Cursor = System.Windows.Forms.Cursors.Default;
                  SetButtonEnabled(true);
                  MessageBox.Show(Error.Message + "\n" + Error.StackTrace + "\n" + Error.Source + "1111111111111");
                  return;
              }
              this.Cursor = System.Windows.Forms.Cursors.Default;
              SetButtonEnabled(true);

              //部门审核
              if (cfrmWorkflow_Role == Role.DepManager)
              {
                  _WorkflowObject.State = 2;

                  frmReviewIdea _frmReviewIdea = new frmReviewIdea();
                  _frmReviewIdea.ReviewIdea = new Del_OneParam(SetReviewIdea);

                  _frmReviewIdea.ShowDialog();

                  if (!this.cfrmWorkflow_ReviewIdeaISCancel)
                  {
                      return;
                  }
                  _WorkflowObject.Log = cfrmWorkflow_ReviewIdea;
                  try
                  {
                      _fourProductManageReject(null, args);
                  }
                  catch (EventDeliveryFailedException ex)
                  {
                      MessageBox.Show(ex.Message + "\n\n");
                      return;
                  }
              }

              if (cfrmWorkflow_Role == Role.Financier)
              {
                  frmReviewIdea _frmReviewIdea = new frmReviewIdea();
                  _frmReviewIdea.ReviewIdea = new Del_OneParam(SetReviewIdea);

                  _frmReviewIdea.ShowDialog();

                  if (!this.cfrmWorkflow_ReviewIdeaISCancel)
                  {
                      return;
                  }
                  _WorkflowObject.Log = cfrmWorkflow_ReviewIdea;
                  //如果是退回到流程申请人，不理是否为特批，直接退回
                  if (ReturnMode == "yes")
                  {
                      _WorkflowObject.State = 4;

                      try
                      {
                          _fourGeneralManagerReject(null, args);
                      }
                      catch (EventDeliveryFailedException ex)
                      {
                          MessageBox.Show(ex.Message + "\n\n");
                          return;
                      }
                  }
                      //如果是上一步处理人
                  else if (ReturnMode == "no")
                  {
                      _WorkflowObject.State = 12;

                      if (cfrmWorkflow_WorkflowObject.StateList[cfrmWorkflow_WorkflowObject.State.ToString()].ToString() == "批准")
                      {
                          _WorkflowObject.CurrentlyPerson = cfrmWorkflow_WorkflowObject.FromPerson;
                          _WorkflowObject.SourcePerson = cfrmWorkflow_WorkflowObject.FromPerson;
                          _WorkflowObject.NextPersion = cfrmWorkflow_WorkflowObject.FromPerson;
                      }
                      else if (cfrmWorkflow_WorkflowObject.StateList[cfrmWorkflow_WorkflowObject.State.ToString()].ToString() == "返回上一步")
                      {
                          System.Data.DataTable dt = ReviewLogList.GetReviewLogTowName(cfrmWorkflow_WorkflowObject.WorkflowID).Loginfo;

                          _WorkflowObject.CurrentlyPerson = dt.Rows[dt.Rows.Count - 2][1].ToString();
                          _WorkflowObject.SourcePerson = dt.Rows[dt.Rows.Count - 2][1].ToString();
                          _WorkflowObject.NextPersion = dt.Rows[dt.Rows.Count - 2][1].ToString();
                      }

                      try
                      {
                          _fourGeneralManagerRejectBack(null, args);
                      }
                      catch (EventDeliveryFailedException ex)
                      {
                          MessageBox.Show(ex.Message + "\n\n");
                          return;
                      }
                  }
              }
              //董事会审核
              if (cfrmWorkflow_Role == Role.Manager)
              {
                  frmReviewIdea _frmReviewIdea = new frmReviewIdea();
                  _frmReviewIdea.ReviewIdea = new Del_OneParam(SetReviewIdea);

                  _frmReviewIdea.ShowDialog();

                  if (!this.cfrmWorkflow_ReviewIdeaISCancel)
                  {
                      return;
                  }

                  _WorkflowObject.Log = cfrmWorkflow_ReviewIdea;
                  if (ReturnMode == "yes")
                  {
                      _WorkflowObject.State = 6;

                      try
                      {
                          _fourFinancingReject(null, args);
                      }
                      catch (EventDeliveryFailedException ex)
                      {
                          MessageBox.Show(ex.Message + "\n\n");
                          return;
                      }
                  }
                      //如果是上一步处理人
                  else if (ReturnMode == "no")
                  {
                      _WorkflowObject.State = 13;

                      _WorkflowObject.CurrentlyPerson = cfrmWorkflow_WorkflowObject.FromPerson;
                      _WorkflowObject.SourcePerson = cfrmWorkflow_WorkflowObject.FromPerson;
                      _WorkflowObject.NextPersion = cfrmWorkflow_WorkflowObject.FromPerson;

                      try
                      {
                          _fourFinancingRejectBack(null, args);
                      }
                      catch (EventDeliveryFailedException ex)
                      {
                          MessageBox.Show(ex.Message + "\n\n");
                          return;
                      }
                  }
              }
          }

          // Joins the admin JIDs with a trailing "$" after each one; admins "a" and "b" give
          // "a$b$", and an empty list gives "". The message names the flow number, the starter's
          // display name from StartPersonList and the business name.
          string admins = "";
          foreach (Admins _myAdmins in _admins)
          {
              admins = admins + _myAdmins.JID + "$";
          }
          SendAdminInfo(admins, _startWorkName + "于" + System.DateTime.Now + "退回了编号为：" + _WorkflowObject.WFSign + "，申请人为:" + cfrmWorkflow_WorkflowObject.StartPersonList[_WorkflowObject.StartPerson] + ",名为:" + cfrmWorkflow_WorkflowObject.BusinessObject.BusinessName + "的流程");

          // Records the reject with the workflow id, the current person chosen above, the end
          // time, the flag true and the same admin string.
          PurchaseApplyObject.WorkflowMonitoringStatic.SetWorkflowList(_WorkflowObject.WorkflowID.ToString(), _WorkflowObject.CurrentlyPerson, _WorkflowObject.Enddatetime, true,admins);




          //(退采购单)如果是采购流程并且是产品组退回的时候
          if (cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign.ToLower().IndexOf("cgsq") == 0)
          {
              // For cgsq flows, CHZ writes per-product rows through PurductOrderApplyLog, passing
              // the lowercased TypeSign as its second argument. Every other role writes one row
              // per purchase-order attachment with an empty remark. CHUNA additionally calls
              // EncrptyPayBill(0) and ApplyPurchaseOrders(0) before those rows are written.
              try
              {
                  this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                  SetButtonEnabled(false);

                  if (cfrmWorkflow_WorkflowObject.RoleValue.ToUpper() == "CHZ")
                  {
                      PurductOrderApplyLog("-1",cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign.ToLower());
                  }
                  else
                  {

                      if (cfrmWorkflow_WorkflowObject.RoleValue.ToUpper() == "CHUNA")
                      {
                          EncrptyPayBill(0);
                          ApplyPurchaseOrders(0);
                      }

                      //采购单类
                      for (int _J = 0; _J < dataAccessories.Rows.Count; _J++)
                      {
                          if (dataAccessories.Rows[_J].Cells[7].Value.ToString() == "BUS_PurchaseOrders")
                          {
                              //审批、填写，再保存
                              new PurchaseOrdersApplyList
                              {
                                  Ordersid = dataAccessories.Rows[_J].Cells[4].Value.ToString(),
                                  Rolevalue = cfrmWorkflow_WorkflowObject.RoleValue,
                                  Workperson = cfrmWorkflow_LoginID,
                                  Workremark = "",
                                  Sign1 = "-1", //是否保持
                                  Sign2 = cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign.ToLower()    //操作人的角色，用于统计工作
                              }.Save();
                          }
                      }

                  }

                  this.Cursor = System.Windows.Forms.Cursors.Default;
                  SetButtonEnabled(true);

              }
              catch (System.Exception Error)
              {
                  this.Cursor = System.Windows.Forms.Cursors.Default;
                  SetButtonEnabled(true);
                  // Any exception in this block restores the UI and saves a monitoring log,
                  // truncating the message to its first 950 characters (a 1200-character message
                  // keeps 950). It then shows the message, and execution carries on to the
                  // pay-bill step, document processing and Close.
                  new PurchaseApplyObject.WFMonitoringLog
                  {
                      Methods = "如果是采购流程并且是产品组退回的时候，将批准信息保存到数据库时发生，函数名:btnReject_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID
                          + "流程编号:" + cfrmWorkflow_WorkflowID.ToString(),
                      Exceptions = Error.Message.Length > 950 ? Error.Message.Substring(0, 950) : Error.Message,
                      Field = Error.Source
                  }.Save();
                  MessageBox.Show(Error.Message);
              }
          }

          // jklc flows rejected by CHUNA also call EncrptyPayBill(0), here after the workflow
          // event and notification. cgsq flows make that call inside the block above.
          if (cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign.ToLower().IndexOf("jklc") == 0 && cfrmWorkflow_WorkflowObject.RoleValue.ToUpper() == "CHUNA")
          {
              EncrptyPayBill(0);
          }

          
          //单据处理
          //特殊单据的处理
          if (cfrmWorkflow_WorkflowObject.BusinessObject.BusinessExplain.ToLower() == "nothing")
          {
              // The document list starts with AccessoryTableNmae, or "<@null>$" when that value is
              // just "$". Each attachment key from column 4 is then appended with a trailing "$",
              // so keys 10 and 11 give "<@null>$10$11$". The list is passed to DocumentProcessing
              // with the "back" action.
              string allaccessories = "";
              allaccessories = ((cfrmWorkflow_WorkflowObject.AccessoryTableNmae == "$") ? "<@null>$" : cfrmWorkflow_WorkflowObject.AccessoryTableNmae);

              for (int _I = 0; _I < dataAccessories.Rows.Count; _I++)
              {
                  //提取单据的主键值
                  allaccessories = allaccessories + dataAccessories[4, _I].Value.ToString() + "$";
              }

              DocumentProcessing(_WorkflowObject.WorkflowID.ToString(), cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign, "back", cfrmWorkflow_WorkflowObject.RoleValue, allaccessories);
          }

          // Reached on every path that did not return early, including when the purchase-order
          // block caught an exception.
          Close();
      }

      private void btnLog_Click(object sender, System.EventArgs e)
      {
          // A non-null entry in _OnlyList means the window is already open, so the click does
          // nothing. The entry is set to "true" once the modeless form has been shown.
          if (OnlyInstantiated._OnlyList["frmReviewLog"] != null)
          {
              return;
          }

          this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
          SetButtonEnabled(false);
          frmReviewLog _frmReviewLog = new frmReviewLog(cfrmWorkflow_WorkflowID);
          _frmReviewLog.Show();
          OnlyInstantiated._OnlyList["frmReviewLog"] = "true";
          this.Cursor = System.Windows.Forms.Cursors.Default;
          SetButtonEnabled(true);
      }

      /// <summary>
      /// Uses the same single-instance guard. palComboBox is hidden first, and the chosen person
      /// comes back through SetPersionID, which is attached to the query form's GetInfo event.
      /// </summary>
      private void btnQuery_Click(object sender, System.EventArgs e)
      {
          if (OnlyInstantiated._OnlyList["frmQueryPersion"] != null)
          {
              return;
          }

          this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
          SetButtonEnabled(false);

          palComboBox.Visible = false;
          frmQueryPersion _frmQueryPersion = new frmQueryPersion(cfrmWorkflow_LoginID);
          _frmQueryPersion.GetInfo += new Del_OneParam(SetPersionID);
          _frmQueryPersion.Show();
          OnlyInstantiated._OnlyList["frmQueryPersion"] = "true";
          this.Cursor = System.Windows.Forms.Cursors.Default;
          SetButtonEnabled(true);
      }

      private void linkaccessories_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
      {
          // The panel is animated in over 500 ms with AW_HOR_POSITIVE, and its child controls are repainted
          // before it is marked visible.
          try { AnimateWindow(panel1.Handle, 500, AW_HOR_POSITIVE); } catch (EntryPointNotFoundException) { } // mono 没有 user32
          // After the slide-in, the panel's child controls are repainted one by one. Making the
          // panel visible comes last, so this also runs when the animation call is skipped.
          label6.Refresh();
          line1.Refresh();
          linkFile.Refresh();
          linkSelectBuss.Refresh();
          btnAccessoriesSubmit.Refresh();
          btnCancel.Refresh();

          panel1.Visible = true;
      }

      private void btnWorkState_Click(object sender, System.EventArgs e)
      {
          if (OnlyInstantiated._OnlyList["frmWorkState"] != null)
          {
              return;
          }

          this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
          SetButtonEnabled(false);

          // The status window is opened for the WorkflowID of the form's current workflow object,
          // under the same single-instance guard.
          frmWorkState _frmWorkState = new frmWorkState(cfrmWorkflow_WorkflowObject.WorkflowID);
          _frmWorkState.Show();
          OnlyInstantiated._OnlyList["frmWorkState"] = "true";
          this.Cursor = System.Windows.Forms.Cursors.Default;
          SetButtonEnabled(true);
      }

      private void btnType_Click(object sender, System.EventArgs e)
      {
          if (OnlyInstantiated._OnlyList["frmQueryMerchandise"] != null)
          {
              return;
          }

          this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
          SetButtonEnabled(false);
          frmQueryMerchandise _frmQueryMerchandise = new frmQueryMerchandise(_SmallTypeList, "流程类别");
          // The picker returns two values: the first is stored in _SmallType and the second is
          // shown in textType. The list comes from _SmallTypeList, with the caption "流程类别".
          _frmQueryMerchandise.GetInfo += new Del_TwoParam(delegate(object o1, object o2)
          {
              _SmallType = o1.ToString();
              textType.Text = o2.ToString();
          });
          _frmQueryMerchandise.Show();
          OnlyInstantiated._OnlyList["frmQueryMerchandise"] = "true";
          this.Cursor = System.Windows.Forms.Cursors.Default;
          SetButtonEnabled(true);
      }
	}
}
