/*
 * Collects search inputs into a dictionary: the year under Year, then each text box's trimmed text
 * under its ID.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace shareFunction01 {
    public static class DataFunc {
        public static Dictionary<string, string> GetSearchData(Control panel, string year) {
            Dictionary<string, string> values = new Dictionary<string, string>();
            values["Year"] = year;
            // Only direct children are read.
            foreach (TextBox box in panel.Controls.OfType<TextBox>())
                values[box.ID] = box.Text.Trim();
            return values;
        }
    }
}
