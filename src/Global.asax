<%@ Application Language="C#" %>
<script runat="server">
    void Session_Start(object sender, EventArgs e) {
        Session["default_Year"] = DateTime.Now.Year - 1911;
    }
</script>
