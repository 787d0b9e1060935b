/*
 * Stores and reads workflow attachments in bus_accessories. Insert decides the upload flag and the
 * stored name, writes one row, and takes back the generated id. GetAccessoriesList rebuilds one
 * workflow's rows as objects in id order.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;

namespace PurchaseApplyObject
{
    /// <summary>流程的附件：文件或业务单据（表 bus_accessories）</summary>
    public class Accessories
    {
        public int Id { get; set; }
        public Guid Wfgudi { get; set; }
        public string Type { get; set; } = "";
        public string Name { get; set; } = "";
        public string Foreignkey { get; set; } = "";
        public DateTime Worktime { get; set; } = DateTime.Now;
        public int Ftpid { get; set; }
        public string MappingTable { get; set; } = "nothing";
        public string IsUpload { get; set; } = "0";
        public string Reason { get; set; } = "";

        /// <summary>
        /// 单据与已上传的文件存为已存（IsUpload "1"），文件只存文件名，收到的人按 Ftpid 取回到程序目录下；
        /// 没上传成功的文件（Ftpid 0）存为未上传（"0"）并留本地路径，批准时再上传
        /// </summary>
        internal void Insert()
        {
            // Only a file with Ftpid 0 counts as not uploaded. Every other type, or a file with a
            // nonzero Ftpid, is stored as "1". E.g. Type "文件" with Ftpid 0 gives "0" and keeps its
            // local path.
            IsUpload = Type == "文件" && Ftpid == 0 ? "0" : "1";
            // Only uploaded files are cut to the bare name, so C:\a\b.pdf becomes b.pdf. A file
            // not yet uploaded keeps the full path it still needs.
            if (IsUpload == "1" && Type == "文件") Name = System.IO.Path.GetFileName(Name);
            // RETURNING id makes Scalar yield the new key, which is written back to Id. Null text
            // fields are stored as empty strings, and a null MappingTable as "nothing".
            Id = Convert.ToInt32(Db.Scalar("INSERT INTO bus_accessories (wfguid, type, name, foreignkey, worktime, ftpid, mapping_table, is_upload, reason)"
                + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8) RETURNING id",
                Wfgudi, Type ?? "", Name ?? "", Foreignkey ?? "", Worktime, Ftpid, MappingTable ?? "nothing", IsUpload, Reason ?? ""));
        }
    }

    public class AccessoriesList : Collection<Accessories>
    {
        internal static AccessoriesList GetAccessoriesList(Guid workflowId)
        {
            AccessoriesList list = new AccessoriesList();
            // Ordering by id keeps attachments in insertion order. A NULL in id, ftpid, wfguid or
            // worktime would make its cast throw.
            foreach (DataRow r in Db.Table("SELECT * FROM bus_accessories WHERE wfguid = @p0 ORDER BY id", workflowId).Rows)
                list.Add(new Accessories
                {
                    Id = (int)r["id"], Wfgudi = (Guid)r["wfguid"], Type = r["type"].ToString(), Name = r["name"].ToString(),
                    Foreignkey = r["foreignkey"].ToString(), Worktime = (DateTime)r["worktime"], Ftpid = (int)r["ftpid"],
                    MappingTable = r["mapping_table"].ToString(), IsUpload = r["is_upload"].ToString(), Reason = r["reason"].ToString()
                });
            return list;
        }
    }
}
