namespace UI.OTDataImport.Web {
    public partial class FrmATDImport {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.ObjectDataSource ODS_codDepartName;
        protected global::System.Web.UI.WebControls.Panel pnlSearch;
        protected global::System.Web.UI.WebControls.TextBox txtOTSDate;
        protected global::System.Web.UI.WebControls.TextBox txtOTEDate;
        protected global::System.Web.UI.WebControls.TextBox txtPayCode;
        protected global::System.Web.UI.WebControls.TextBox txtPayName;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.Panel pnlReturn;
        protected global::System.Web.UI.WebControls.DropDownList ddltsbPlanCode;
        protected global::System.Web.UI.WebControls.DropDownList ddltsbOutlayCode;
        protected global::System.Web.UI.WebControls.DropDownList ddlActPayeeKind;
        protected global::System.Web.UI.WebControls.Button btnReturnSelectData;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdfMenuID;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
