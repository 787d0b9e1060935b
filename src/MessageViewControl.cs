/*
 * Routes each incoming notification, by its type string, to a popup form, and for some types also
 * plays a looping alert sound. The static flags QQView, ScreensaversView and _Music are shared by
 * every instance and keep a second notification of the same kind from opening another window. Each
 * form created here is handed the callbacks this instance holds at that moment. The sound is
 * copied from an embedded resource to workflow.wav beside the assembly and looped until the form's
 * stop callback stops it and deletes the file. Exceptions caught here are recorded through
 * WFMonitoringLog.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Media;
using System.Reflection;
using PurchaseApplyObject;
using BoyuFTP;

namespace Workflow
{
    public class MessageViewControl
    {
        /// <summary>
        /// These guards are shared across instances; in this class they are cleared only in the
        /// failure paths below, after being set when a form or sound starts.
        /// </summary>
        public static bool QQView = false, ScreensaversView = false, _Music = false;

        /// <summary>
        /// 参数为消息和接收消息的用户ID
        /// </summary>
        public event Del_TwoParam OpenOrders;
        /// <summary>
        /// 参数为消息和发送消息的ID 已经QQ的title
        /// </summary>
        public Del_ReturnOneParam OrdersList;
        /// <summary>
        /// 参数为消息和接收消息的用户ID, User 登录用户
        /// </summary>
        public event Del_TwoParam UpdateOrders;
        /// <summary>
        /// 参数为原始环节姓名、商品ID
        /// </summary>
        public event Del_OneParam OnTheWay;
        /// <summary>
        /// 参数为原始环节姓名、账户角色ID、四级权限
        /// </summary>
        public event Del_RefThreeParam ValidatedRights;
        /// <summary>
        /// 参数为商品ID
        /// </summary>
        public event Del_OneParamReturnObj GetProductRighsts;
        /// <summary>
        /// 参数为要删除的metaid,类型，直接发送的人的id，办理群集的id
        /// </summary>
        public event Del_FourParam FourParamDelegate;
        /// <summary>
        /// 参数为是否是留言，是否打开工作流窗口，当前供应商ID/人物ID，当前供应商名/人物名，用于更新详细的，添加告知人
        /// </summary>
        public event Del_FiveParam FiveParamDelegate;
        /// <summary>
        /// 刷新通知时调用
        /// </summary>
        public Del_OneParam DRefurbish;
        /// <summary>
        /// 管理员发送
        /// </summary>
        public Del_TwoParam AdminSendInfo;

        /// <summary>
        /// Only the exact strings MessageQQ, MessageMusic, MessageScreensavers and Admins do
        /// anything; any other type returns without effect.
        /// </summary>
        public void ShowMessage(string concent, string jid, string type, FTPMain ftp)
        {
            if (type == "MessageQQ")
            {
                // While QQView is set, further MessageQQ notifications are dropped rather than
                // queued.
                if (!QQView)
                {
                    try
                    {
                        frmQQMesage qqmesage = new frmQQMesage(concent, jid, ftp);
                        // Delegates are immutable, so the form receives the handlers present now;
                        // handlers added to this instance later do not reach an already open form.
                        qqmesage.DRefurbish = DRefurbish;
                        qqmesage.AdminSendInfo = AdminSendInfo;
                        qqmesage.OrdersList += OrdersList;
                        qqmesage.OpenOrders += OpenOrders;
                        qqmesage.UpdateOrders += UpdateOrders;
                        qqmesage.OnTheWay += OnTheWay;
                        qqmesage.ValidatedRights += ValidatedRights;
                        qqmesage.GetProductRighsts += GetProductRighsts;
                        qqmesage.FourParamDelegate += FourParamDelegate;
                        qqmesage.FiveParamDelegate += FiveParamDelegate;
                        qqmesage.Visible = true;
                        // Set only after Visible succeeds, so a constructor or show failure leaves
                        // the guard clear for the next attempt.
                        QQView = true;
                    }
                    catch (Exception ex)
                    {//记录异常发生位置及原因
                        new WFMonitoringLog()
                        {
                            // Messages are cut to 950 characters, e.g. a 1200-character message is
                            // stored as its first 950.
                            Methods = "显示QQ消息窗体时发生异常",
                            Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                            Field = ex.Source
                        }.Save();
                        // Resetting lets the next MessageQQ notification try to open the window
                        // again.
                        QQView = false;
                    }
                }
            }
            else if (type == "MessageMusic")
            {
                try
                {//播放音乐及显示轮询
                    if (!_Music)
                    {
                        // Set before any extraction so that only the first music notification
                        // starts the sound; the catch below clears it if any step throws.
                        _Music = true;
                        // The WAV is written next to this assembly's file, so the folder must be
                        // writable.
                        string path = Assembly.GetAssembly(typeof(MessageViewControl)).Location;
                        path = Path.Combine(Path.GetDirectoryName(path), "workflow.wav");
                        // The resource name must match the embedded resource exactly, including
                        // namespace and case.
                        Stream loStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Workflow.workflow.WAV");
                        byte[] arrWavFileBytes = new byte[loStream.Length];
                        loStream.Read(arrWavFileBytes, 0, arrWavFileBytes.Length);
                        // FileMode.Create overwrites any workflow.wav already present.
                        FileStream writeStream = new FileStream(path, FileMode.Create);
                        writeStream.Write(arrWavFileBytes, 0, (int)loStream.Length);
                        writeStream.Close();

                        SoundPlayer pal = new SoundPlayer(loStream);
                        // The player plays the extracted file at path; PlayLooping repeats it
                        // until Stop is called.
                        pal.SoundLocation = path;
                        pal.PlayLooping();//无限循环

                        // The moving form gets jid and ftp but not the message content.
                        frmMove move = new frmMove(jid, ftp);
                        move.DRefurbish += DRefurbish;
                        move.AdminSendInfo += AdminSendInfo;
                        move.OrdersList += OrdersList;
                        move.OpenOrders += OpenOrders;
                        move.UpdateOrders += UpdateOrders;
                        move.OnTheWay += OnTheWay;
                        move.ValidatedRights += ValidatedRights;
                        move.GetProductRighsts += GetProductRighsts;
                        move.FiveParamDelegate += FiveParamDelegate;
                        move.FourParamDelegate += FourParamDelegate;
                        // Run by the form when it closes: stops the loop and removes the extracted
                        // file, ignoring deletion errors.
                        move.thisClose = delegate
                        {
                            pal.Stop();
                            try
                            {
                                File.Delete(path);
                            }
                            catch
                            {
                            }
                        };
                        // The form is shown without a modal loop, so ShowMessage returns while the
                        // sound keeps playing.
                        move.Visible = true;
                    }
                }
                catch (Exception ex)
                {
                    WFMonitoringLog wfl = new WFMonitoringLog();
                    wfl.Methods = "播放声音时发生异常";
                    wfl.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                    // Here concent is treated as a file path, and the log records whether a file
                    // exists there.
                    if (!File.Exists(concent))
                    { wfl.Field = "文件不存在。文件路径：" + concent; }
                    else
                    { wfl.Field = "文件存在但播放异常，文件路径：" + concent; }
                    wfl.Save();
                    // Clearing the flag lets a later music notification retry.
                    _Music = false;
                    // Removes any partly written workflow.wav; errors from deletion are swallowed
                    // so that logging stays the last step that can report.
                    try
                    {
                        string path = Assembly.GetAssembly(typeof(MessageViewControl)).Location;
                        path = Path.Combine(Path.GetDirectoryName(path), "workflow.wav");
                        File.Delete(path);
                    }
                    catch
                    {
                    }
                }
            }

            // A separate if rather than else-if, but since the type is compared with distinct
            // literals at most one branch runs.
            if (type == "MessageScreensavers")
            {
                try
                {
                    // While ScreensaversView is set, further screensaver notifications are
                    // ignored.
                    if (!ScreensaversView)
                    {
                        frmScreensavers ftsc = new frmScreensavers(jid, ftp);
                        ftsc.DRefurbish = DRefurbish;
                        ftsc.AdminSendInfo = AdminSendInfo;
                        ftsc.OrdersList += OrdersList;
                        ftsc.OpenOrders += OpenOrders;
                        ftsc.UpdateOrders += UpdateOrders;
                        ftsc.OnTheWay += OnTheWay;
                        ftsc.ValidatedRights += ValidatedRights;
                        ftsc.GetProductRighsts += GetProductRighsts;
                        ftsc.FiveParamDelegate += FiveParamDelegate;
                        ftsc.FourParamDelegate += FourParamDelegate;
                        ftsc.Visible = true;
                        // Set only after the form is shown, so a failure leaves the guard clear.
                        ScreensaversView = true;
                    }
                }
                catch (Exception ex)
                {//记录异常发生位置及原因
                    new WFMonitoringLog()
                    {
                        Methods = "显示屏保窗体时发生异常",
                        Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                        Field = ex.Source
                    }.Save();
                    // Resetting lets the next screensaver notification try again.
                    ScreensaversView = false;
                }
            }

            if (type == "Admins")
            {//管理员消息
                try
                {
                    // An admin message is shown only when no QQ window, screensaver or music is
                    // active; this branch sets none of the flags itself.
                    if (!QQView && !ScreensaversView && !_Music)
                    {
                        string path = Assembly.GetAssembly(typeof(MessageViewControl)).Location;
                        path = Path.Combine(Path.GetDirectoryName(path), "workflow.wav");
                        Stream loStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Workflow.workflow.WAV");
                        byte[] arrWavFileBytes = new byte[loStream.Length];
                        loStream.Read(arrWavFileBytes, 0, arrWavFileBytes.Length);
                        FileStream writeStream = new FileStream(path, FileMode.Create);
                        writeStream.Write(arrWavFileBytes, 0, (int)loStream.Length);
                        writeStream.Close();

                        // Unlike the music branch, this player is created without a stream and
                        // plays only the extracted file.
                        SoundPlayer pal = new SoundPlayer();
                        pal.SoundLocation = path;
                        pal.PlayLooping();//无限循环

                        // The two-argument constructor is used here, so this window gets no FTP
                        // object.
                        frmQQMesage qqmesage = new frmQQMesage(concent, jid);
                        // Lets the message window stop the alert and delete the extracted file,
                        // with deletion errors ignored.
                        qqmesage.StopMusic = delegate
                            { pal.Stop();
                              try { File.Delete(path); } catch { }
                              return; };
                        qqmesage.DRefurbish = DRefurbish;
                        qqmesage.AdminSendInfo = AdminSendInfo;
                        qqmesage.OrdersList += OrdersList;
                        qqmesage.OpenOrders += OpenOrders;
                        qqmesage.UpdateOrders += UpdateOrders;
                        qqmesage.OnTheWay += OnTheWay;
                        qqmesage.ValidatedRights += ValidatedRights;
                        qqmesage.GetProductRighsts += GetProductRighsts;
                        qqmesage.FiveParamDelegate += FiveParamDelegate;
                        qqmesage.FourParamDelegate += FourParamDelegate;
                        qqmesage.Visible = true;
                    }
                }
                catch (Exception ex)
                {//记录异常发生位置及原因
                    // No flag is reset here because this branch never sets one.
                    new WFMonitoringLog()
                    {
                        Methods = "管理员显示QQ消息窗体时发生异常",
                        Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                        Field = ex.Source
                    }.Save();
                }
            }
        }
    }
}
