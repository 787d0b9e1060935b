/*
 * Stores and fetches attachments over FTP, keeping one ftp_files row per file as the handle
 * callers hold. Upload registers the name first to obtain an id, sends the file under a name
 * prefixed with that id, and records the remote path only after the transfer succeeds. Download
 * looks that path up on a worker thread and reports the outcome through DownloadSuccess on the
 * thread that called it.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Threading;
using PurchaseApplyObject;

namespace BoyuFTP
{
    /// <summary>下载结束：是否成功，本地路径</summary>
    public delegate void MyObjectHandler2(bool success, string path);

    /// <summary>
    /// 附件的 FTP 存取。服务器、端口、用户、密码是配置项 FtpServer（ftp://主机:端口/）、FtpUser、FtpPassword。
    /// 上传的文件登记在表 ftp_files，以其编号取回。
    /// </summary>
    public class FTPMain
    {
        public event MyObjectHandler2 DownloadSuccess;

        /// <summary>
        /// A key missing from the application settings falls back to the given default.
        /// </summary>
        static string Setting(string key, string value) { return ConfigurationManager.AppSettings[key] ?? value; }

        /// <summary>
        /// Paths are appended directly, so the server value needs its trailing slash.
        /// </summary>
        readonly string server = Setting("FtpServer", "ftp://127.0.0.1:2121/");
        readonly NetworkCredential login = new NetworkCredential(Setting("FtpUser", "workflow"), Setting("FtpPassword", "workflow"));

        FtpWebRequest Request(string path, string method)
        {
            FtpWebRequest r = (FtpWebRequest)WebRequest.Create(server + path);
            r.Method = method;
            r.Credentials = login;
            // Binary mode keeps file bytes unchanged in transit.
            r.UseBinary = true;
            return r;
        }

        /// <summary>把本地文件传到目录 folder 下，返回文件编号；失败返回 -1</summary>
        public int Upload(string localFile, string folder, string mode)
        {
            int id = Convert.ToInt32(Db.Scalar("INSERT INTO ftp_files (name) VALUES (@p0) RETURNING id", Path.GetFileName(localFile)));
            // The id prefix keeps two uploads of the same name apart, for example 12_a.pdf and
            // 13_a.pdf.
            string path = folder + "/" + id + "_" + Path.GetFileName(localFile);
            try
            {
                // Creating a folder that already exists raises a WebException. It is ignored so
                // the upload can go on into that folder.
                try { Request(folder, WebRequestMethods.Ftp.MakeDirectory).GetResponse().Close(); }
                catch (WebException) { } // 目录已有
                FtpWebRequest up = Request(path, WebRequestMethods.Ftp.UploadFile);
                using (FileStream f = File.OpenRead(localFile))
                using (Stream s = up.GetRequestStream())
                    f.CopyTo(s);
                up.GetResponse().Close();
            }
            catch (Exception)
            {
                // Any failure removes the row reserved above, so no id is left without a stored
                // path.
                Db.Execute("DELETE FROM ftp_files WHERE id = @p0", id);
                return -1;
            }
            Db.Execute("UPDATE ftp_files SET path = @p1 WHERE id = @p0", id, path);
            return id;
        }

        /// <summary>在后台把编号为 id 的文件取到 localPath，结束时在调用者的（界面）线程上引发 DownloadSuccess</summary>
        public void Download(int id, string localPath)
        {
            // With no context (no UI thread), the default one is used, which runs the posted
            // callback on a pool thread.
            SynchronizationContext ui = SynchronizationContext.Current ?? new SynchronizationContext();
            new Thread(delegate()
            {
                bool ok = true;
                try
                {
                    // An unknown id gives a null path; the request then fails and the result is
                    // reported as a failure.
                    string path = Db.Scalar("SELECT path FROM ftp_files WHERE id = @p0", id) as string;
                    using (WebResponse r = Request(path, WebRequestMethods.Ftp.DownloadFile).GetResponse())
                    using (Stream s = r.GetResponseStream())
                    using (FileStream f = File.Create(localPath))
                        s.CopyTo(f);
                }
                catch (Exception) { ok = false; }
                // Posted back so handlers may touch controls. The event fires once per call,
                // whether it succeeded or not.
                ui.Post(delegate { if (DownloadSuccess != null) DownloadSuccess(ok, localPath); }, null);
            }) { IsBackground = true }.Start();
        }
    }
}
