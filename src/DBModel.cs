/*
 * Holds codActPayeeKind, a two-string row class filled by column name.
 */
namespace DBModel {
    public class codActPayeeKind {
        public string pekCode { get; set; }
        public string pekName { get; set; }
    }
}
