/*
 * Copies data rows into objects and object properties into INSERT parameters, and reads the
 * parameter nodes out of the forms' XML. To and Insert use the same lookup flags, so a column and
 * a property match in either direction, ignoring case. Params returns the /data/params nodes and
 * the type value, and Attr then pulls one attribute from each of those nodes in order.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace PurchaseApplyObject
{
    /// <summary>Maps rows to objects by column name = property name (case-insensitive), and back.</summary>
    internal static class Rows
    {
        const BindingFlags Flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;

        public static T To<T>(DataRow r) where T : new()
        {
            T o = new T();
            foreach (DataColumn c in r.Table.Columns)
            {
                PropertyInfo p = typeof(T).GetProperty(c.ColumnName, Flags);
                // Columns with no writable property of that name, and null cells, are skipped, so
                // such properties keep what the parameterless constructor gave them.
                if (p == null || !p.CanWrite || r[c] == DBNull.Value) continue;
                // A value already of the property's type is set as is; otherwise only IConvertible
                // property types get Convert.ChangeType, e.g. a long cell into an int property,
                // and other mismatches stay unset.
                if (p.PropertyType.IsInstanceOfType(r[c])) p.SetValue(o, r[c]);
                else if (typeof(IConvertible).IsAssignableFrom(p.PropertyType)) p.SetValue(o, Convert.ChangeType(r[c], p.PropertyType));
            }
            return o;
        }

        /// <summary>INSERT INTO table (columns) with the values of the same-named properties.</summary>
        public static int Insert(string table, object o, string columns)
        {
            string[] names = columns.Split(',');
            // Each trimmed name must match a readable public property of o's runtime type; values
            // come out in the same order as the names.
            object[] args = names.Select(n => o.GetType().GetProperty(n.Trim(), Flags).GetValue(o)).ToArray();
            // Parameters are numbered by position, so "a, b" gives VALUES (@p0,@p1) with args[0]
            // and args[1].
            return Db.Execute("INSERT INTO " + table + " (" + columns + ") VALUES ("
                + string.Join(",", names.Select((n, i) => "@p" + i)) + ")", args);
        }

        /// <summary>The &lt;data&gt; XML the forms send: its type attribute and each params element.</summary>
        public static XmlNodeList Params(string xml, out string type)
        {
            XmlDocument doc = new XmlDocument();
            // Text before the first "<data" is dropped; the string must contain it, or Substring
            // gets -1 and throws.
            doc.LoadXml(xml.Substring(xml.IndexOf("<data")));
            XmlNode t = doc.SelectSingleNode("/data/type");
            // With no type element the type comes back as an empty string.
            type = t == null ? "" : t.Attributes["type"].Value;
            return doc.SelectNodes("/data/params");
        }

        public static string[] Attr(XmlNodeList nodes, string name)
        {
            // Every node must carry the attribute, and the results keep node order.
            return nodes.Cast<XmlNode>().Select(n => n.Attributes[name].Value).ToArray();
        }
    }
}
