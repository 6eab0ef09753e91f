/*
 * Static helpers shared across the program: one Settings instance loaded when the type is first
 * used, loading embedded images, checking whether tables hold rows, message boxes, and
 * backslash-escaping a few pattern characters.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Data;

namespace SelbeRix.Common
{
    public class SelbeRixHelper
    {
        public static Settings Setting;
        /// <summary>
        /// Runs once before the first use of any static member, so the settings file is read, or
        /// seeded from default.xml, once per application domain.
        /// </summary>
        static SelbeRixHelper()
        {
            Setting = new Settings();
        }
        /// <summary>
        /// 加载程序中的资源图片
        /// </summary>
        /// <param name="assembly">当前程序集</param>
        /// <param name="Name">资源名称</param>
        /// <returns>返回资源图片</returns>
        public static Image GetResourceImage(Assembly assembly, string Name)
        {
            //返回资源图片
            return Image.FromStream(assembly.GetManifestResourceStream(Name));
        }
        /// <summary>
        /// 检测表格是否为空或不存在
        /// </summary>
        /// <param name="dt">表格集</param>
        /// <returns>true非空存在；false为空或不存在</returns>
        public static bool CheckNotNullOrEmpty(DataTable dt)
        {
            return (dt != null) && (dt.Rows.Count > 0);
        }
        public static bool CheckNotNullOrEmpty(DataSet ods)
        {
            // Only the first table counts, which fits QuerySql results since their rows land in
            // Tables[0]. A DataSet with no tables is treated as empty.
            return ods != null && ods.Tables.Count > 0 && CheckNotNullOrEmpty(ods.Tables[0]);
        }
        

        /// <summary>
        /// 弹出错误提示框
        /// </summary>
        /// <param name="error">消息文本</param>
        public static void ShowErrorBox(string error)
        {
            MessageBox.Show("很抱歉，执行程序发生错误。错误提示：" + error);
        }

        public static void ShowMessage(string msg)
        {
            MessageBox.Show(msg);
        }
        /// <summary>
        /// 将特殊符号'.'*';'?'#'+'前加转义符'\'
        /// </summary>
        /// <param name="pattern">原字符串</param>
        /// <returns>替换后的字符串</returns>
        public static string ConvertPattern(string pattern)
        {
            // Each listed character gets a backslash in front, for example "a.b+c?" becomes
            // "a\.b\+c\?". Other characters, including existing backslashes, are left unchanged.
            pattern = pattern.Replace(".", @"\.");
            pattern = pattern.Replace("*", @"\*");
            pattern = pattern.Replace("?", @"\?");
            pattern = pattern.Replace("#", @"\#");
            pattern = pattern.Replace("+", @"\+");
            return pattern;
        }
    }
}
