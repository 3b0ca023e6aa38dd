/*
 * A pop-up page that lists rows from a temporary payee-detail view and writes the checked ones as
 * payee detail rows under one chosen plan code, outlay code and payee kind. On first load it fills
 * the three drop-down lists and a default date range from the session year. On every request
 * Page_PreRender reads the search panel into the session, queries again by the aceYear and aceNo
 * query-string values and rebinds the grid. The confirm button runs before that rebind, so it
 * reads the checked boxes from the rows rendered on the previous request. It inserts those rows
 * with consecutive numbers, stores the result in the session under the key given by the SessionID
 * query-string value, saves, and closes the window by script.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DBModel;
using MyLibrary;
using ShareTable.DAO;
using shareFunction01;
using Core.BaseForm;


namespace UI.OTDataImport.Web {
    public partial class FrmATDImport : basePage {
        public string Mod {
            get { return ViewState["Mod"] != null ? (string)ViewState["Mod"] : null; }
            set { ViewState["Mod"] = value; }
        }

        #region ===  屬  性 ===
        /// <summary>
        /// Year + 1911 is compared with the Gregorian year below, so this holds a year in the ROC
        /// calendar, such as 113 for 2024.
        /// </summary>
        private int Year {
            get { return DBConver.ToInt(Session["default_Year"]); }
            set { Session["default_Year"] = value; }
        }
        private string UserName {
            get { return Session["default_UserName"] != null ? (string)(Session["default_UserName"]) : null; }
            set { Session["default_UserName"] = value; }
        }
        /// <summary>
        /// Overwritten by ReLoad on every request, so it always mirrors the search panel's current
        /// inputs.
        /// </summary>
        private Dictionary<string, string> SearchValue {
            get { return Session["SearchValue"] != null ? (Dictionary<string, string>)(Session["SearchValue"]) : null; }
            set { Session["SearchValue"] = value; }
        }
        #endregion

        #region ReLoad 取出資料集合
        /// <summary>
        /// Filled by ReLoad and bound by BindShowData; it lives for a single request only.
        /// </summary>
        private List<ZTempActPayeeDtlSelectDAO.ZTempActPayeeDtlSelectView> _tmpView;

        /// <summary>
        /// PreRender comes after the click handlers, so any search or confirm postback is followed
        /// by a fresh query and rebind.
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e) {
            ReLoad();
            BindShowData();
        }
        #endregion

        #region Page_Load
        protected void Page_Load(object sender, EventArgs e) {
            if (!IsPostBack) {
                #region -- 屬性計畫科目下拉選單 --
                using (BaseDAO dao = BaseDAO.CreateDao()) {
                    this.ddltsbPlanCode.Items.Clear();
                    this.ddltsbPlanCode.Enabled = true;

                    List<codPlanCodeDAO.codPlanCodeView> plans = new codPlanCodeDAO(dao).getList(DBConver.ToShort(Year));
                    ddltsbPlanCode.Items.Add(new ListItem("..........................", ""));
                    foreach (var plan in plans) {
                        ListItem item = new ListItem(plan.plnPlanName, plan.plnPlanCode);
                        // Plans whose plnLevelEnd is not 99 get the value "0", which
                        // btnReturnSelectData_Click rejects. They stay in the list only as
                        // headings, so only end-level plans can be chosen.
                        if (plan.plnLevelEnd != 99)
                            item.Value = "0";

                        // Indents with full-width spaces by level; levels outside 1 to 5 get no
                        // indent.
                        if (plan.plnLevel == 1) item.Text = "　" + item.Text;
                        else if (plan.plnLevel == 2) item.Text = "　　" + item.Text;
                        else if (plan.plnLevel == 3) item.Text = "　　　" + item.Text;
                        else if (plan.plnLevel == 4) item.Text = "　　　　" + item.Text;
                        else if (plan.plnLevel == 5) item.Text = "　　　　　" + item.Text;
                        ddltsbPlanCode.Items.Add(item);
                    }
                }
                #endregion

                #region -- 費用種類下拉選單 --
                this.ddlActPayeeKind.Items.Clear();
                this.ddlActPayeeKind.Enabled = true;

                List<codActPayeeKind> kinds = new codActPayeeKindDAO().getList();
                ddlActPayeeKind.Items.Add(new ListItem("..........................", ""));
                foreach (var kind in kinds) {
                    ListItem item = new ListItem("[" + kind.pekCode + "] " + kind.pekName, kind.pekCode);
                    this.ddlActPayeeKind.Items.Add(item);
                }
                #endregion

                #region -- 用途別科目下拉選單 --
                using (BaseDAO dao = BaseDAO.CreateDao()) {
                    this.ddltsbOutlayCode.Items.Clear();
                    this.ddltsbOutlayCode.Enabled = true;

                    ddltsbOutlayCode.Items.Add(new ListItem("..........................", ""));
                    // The list joins two getList2 results under one placeholder: all "0131" items
                    // first, then all "0249" items.
                    List<codOutlayCodeDAO.codOutlayCodeView> outlays = new codOutlayCodeDAO(dao).getList2(DBConver.ToShort(Year), "0131");
                    foreach (var outlay in outlays) {
                        ListItem item = new ListItem(outlay.oulOutlayName, outlay.oulOutlayCode);
                        ddltsbOutlayCode.Items.Add(item);
                    }

                    outlays = new codOutlayCodeDAO(dao).getList2(DBConver.ToShort(Year), "0249");
                    foreach (var outlay in outlays) {
                        ListItem item = new ListItem(outlay.oulOutlayName, outlay.oulOutlayCode);
                        ddltsbOutlayCode.Items.Add(item);
                    }
                }
                #endregion

                #region -- 日期區間 --
                // For the current year the range runs from one month ago plus one day up to today;
                // for example, 2024-03-15 gives 2024-02-16 to 2024-03-15. For any other year it
                // covers December 1 to 31 of that year.
                if (DateTime.Now.Year == Year + 1911) {
                    txtOTSDate.Text = DBConver.ToRocDate(DateTime.Now.AddMonths(-1).AddDays(1));
                    txtOTEDate.Text = DBConver.ToRocDate(DateTime.Now);
                }
                else {
                    txtOTSDate.Text = Year.ToString() + "/12/01";
                    txtOTEDate.Text = Year.ToString() + "/12/31";
                }
                #endregion
            }
        }
        #endregion

        #region  從窗體載入搜尋條件 Reload
        /// <summary>
        /// The query is keyed by the aceYear and aceNo query-string values plus the panel's search
        /// fields.
        /// </summary>
        public void ReLoad() {
            SearchValue = DataFunc.GetSearchData(pnlSearch, Year.ToString());
            int aceYear = DBConver.ToInt(Request.QueryString["aceYear"]);
            int aceNo = DBConver.ToInt(Request.QueryString["aceNo"]);
            using (ZTempActPayeeDtlSelectDAO dao = new ZTempActPayeeDtlSelectDAO()) {
                _tmpView = dao.get_List(aceYear, aceNo, SearchValue).ToList();
            }
        }
        #endregion

        #region  資料繫結 BindShowData
        private void BindShowData() {
            GridView1.DataSource = _tmpView;
            GridView1.DataBind();
        }
        #endregion

        #region  搜尋鈕 btnSearch_Click
        /// <summary>
        /// This only stores the search values; the grid itself is refreshed by Page_PreRender's
        /// ReLoad. When an exception has an inner exception, the alert shows the inner message.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e) {
            try {
                SearchValue = DataFunc.GetSearchData(pnlSearch, Year.ToString());
            }
            catch (Exception ex) {
                string Msg = "資料查詢發生錯誤！" + Environment.NewLine;
                if (ex.InnerException != null) {
                    ex = ex.InnerException;
                    Msg = Msg + DBConver.ToErrorMsg(ex.Message);
                }
                else
                    Msg = Msg + DBConver.ToErrorMsg(ex.Message);
                JavaScriptExt.Alert(Msg);
            }
        }
        #endregion

        #region  確認 btnReturnSelectData_Click()
        protected void btnReturnSelectData_Click(object sender, EventArgs e) {
            // An empty value is the placeholder row, and "0" marks a plan that is not end-level.
            if (string.IsNullOrWhiteSpace(this.ddltsbPlanCode.SelectedValue) || this.ddltsbPlanCode.SelectedValue == "0") {
                JavaScriptExt.Alert("請選擇計畫科目！");
                return;
            }

            if (string.IsNullOrWhiteSpace(this.ddltsbOutlayCode.SelectedValue)) {
                JavaScriptExt.Alert("請選擇用途別！");
                return;
            }

            if (string.IsNullOrWhiteSpace(this.ddlActPayeeKind.SelectedValue)) {
                JavaScriptExt.Alert("請選擇費用種類！");
                return;
            }

            try {
                using (ZTempActPayeeDtlSelectDAO dao = new ZTempActPayeeDtlSelectDAO()) {
                    int aceYear = DBConver.ToInt(Request.QueryString["aceYear"]);
                    int aceNo = DBConver.ToInt(Request.QueryString["aceNo"]);
                    // Only the first number comes from getNewNo. Each checked row then takes the
                    // next one in grid order, so a start of 5 with three checked rows gives 5, 6
                    // and 7.
                    int nodNo = new actPayeeDtlDAO(dao).getNewNo(aceYear, aceNo);

                    string plnPlanCode = this.ddltsbPlanCode.SelectedValue;
                    string oulOutlayCode = this.ddltsbOutlayCode.SelectedValue;
                    string pekCode = this.ddlActPayeeKind.SelectedValue;
                    foreach (GridViewRow row in this.GridView1.Rows) {
                        CheckBox chkSelect = (CheckBox)row.FindControlEx("chkSelect");
                        // The key label is read on every row, but it is used only when the box is
                        // checked.
                        string otdCode = ((Label)row.FindControlEx("lblOTDataKey")).Text;

                        if (chkSelect.Checked) {
                            dao.InsertZTempActPayeeDtl(aceYear, aceNo, nodNo, plnPlanCode, oulOutlayCode, pekCode, otdCode);
                            nodNo++;
                        }
                    }

                    string SessionID = Request.QueryString["SessionID"];
                    // The stored list is read from the same dao before Save, so it already
                    // includes this request's inserts.
                    Session[SessionID] = dao.SelectActPayeeDtl(aceYear, aceNo);

                    // An exception before this line skips the save and shows the alert instead,
                    // and the window stays open.
                    dao.Save();
                }

                // The close script is registered only after a successful save and runs 50 ms after
                // page load.
                string script = @"
setTimeout(function(){
    close();
}, 50);
";
                JavaScriptExt.RegisterStartupJS("save", script);
            }
            catch (Exception ex) {
                string Msg = "資料儲存發生錯誤！" + Environment.NewLine;
                if (ex.InnerException != null) {
                    ex = ex.InnerException;
                    Msg = Msg + DBConver.ToErrorMsg(ex.Message);
                }
                else
                    Msg = Msg + DBConver.ToErrorMsg(ex.Message);
                JavaScriptExt.Alert(Msg);
            }
        }
        #endregion


    }
}
