/*
 * A process-wide, synchronized registry of single-instance form names.
 */
using System.Collections;

namespace Workflow
{
    /// <summary>单实例窗体登记表：打开者登记窗体名，窗体关闭时自行移除</summary>
    public class OnlyInstantiated
    {
        public static Hashtable _OnlyList = Hashtable.Synchronized(new Hashtable());
    }
}
