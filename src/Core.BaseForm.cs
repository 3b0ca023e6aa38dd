/*
 * Declares basePage, a Page subclass that adds no members of its own.
 */
namespace Core.BaseForm {
    public class basePage : System.Web.UI.Page {
    }
}
