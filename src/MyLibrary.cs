/*
 * Helpers for web pages: lenient value conversion, startup scripts on the Page handling the
 * current request, and recursive control lookup.
 */
using System;
using System.Web;
using System.Web.UI;

namespace MyLibrary {
    public static class DBConver {
        public static int ToInt(object value) {
            int result;
            return int.TryParse(Convert.ToString(value), out result) ? result : 0;
        }

        public static short ToShort(object value) {
            return (short)ToInt(value);
        }

        public static string ToRocDate(DateTime date) {
            // Year minus 1911, then quoted slashes so no culture separator replaces them: month 3,
            // day 5 ends in /03/05.
            return (date.Year - 1911) + date.ToString("'/'MM'/'dd");
        }

        public static string ToErrorMsg(string message) {
            return (message ?? "").Trim();
        }
    }

    public static class JavaScriptExt {
        public static void Alert(string message) {
            // Encoding keeps quotes from ending the single-quoted literal; the fixed key means
            // only the first Alert per request registers.
            RegisterStartupJS("alert", "alert('" + HttpUtility.JavaScriptStringEncode(message) + "');");
        }

        public static void RegisterStartupJS(string key, string script) {
            Page page = (Page)HttpContext.Current.Handler;
            page.ClientScript.RegisterStartupScript(page.GetType(), key, script, true);
        }
    }

    public static class ControlExt {
        public static Control FindControlEx(this Control parent, string id) {
            // Depth-first: each child is tested, then its subtree, before the next sibling; the
            // parent itself is never matched.
            foreach (Control child in parent.Controls) {
                Control found = child.ID == id ? child : child.FindControlEx(id);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
