/*
 * Declares callback shapes with zero to five object arguments, two that return an object, and one
 * that reports a permission check back through a ref flag.
 */
using System.Data;

namespace PurchaseApplyObject
{
    // The delegates the forms hand to each other and to the host program.
    public delegate void Del_NotParam();
    public delegate void Del_OneParam(object param);
    public delegate void Del_TwoParam(object param1, object param2);
    public delegate void Del_ThreeParam(object param1, object param2, object param3);
    public delegate void Del_FourParam(object param1, object param2, object param3, object param4);
    public delegate void Del_FiveParam(object param1, object param2, object param3, object param4, object param5);
    /// <summary>权限验证：权限名（或通知串），是否有权限，是否交互</summary>
    public delegate void Del_RefThreeParam(string right, ref bool ok, bool interactive);
    /// <summary>
    /// Has the same shape as Del_ReturnOneParam, but the two are distinct delegate types and are
    /// not assignable to each other.
    /// </summary>
    public delegate object Del_OneParamReturnObj(object param);
    public delegate object Del_ReturnOneParam(object param);
}
