<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FrmATDImport.aspx.cs" Inherits="UI.OTDataImport.Web.FrmATDImport" %>
<!DOCTYPE html>
<html>
<head><title>加班資料匯入</title></head>
<body>
    <form id="form1" runat="server">
        <asp:ObjectDataSource ID="ODS_codDepartName" runat="server" />
        <asp:Panel ID="pnlSearch" runat="server">
            加班日期 <asp:TextBox ID="txtOTSDate" runat="server" /> ～ <asp:TextBox ID="txtOTEDate" runat="server" />
            受款人代號 <asp:TextBox ID="txtPayCode" runat="server" />
            受款人姓名 <asp:TextBox ID="txtPayName" runat="server" />
            <asp:Button ID="btnSearch" runat="server" Text="查詢" OnClick="btnSearch_Click" />
        </asp:Panel>
        <asp:Panel ID="pnlReturn" runat="server">
            計畫科目 <asp:DropDownList ID="ddltsbPlanCode" runat="server" />
            用途別 <asp:DropDownList ID="ddltsbOutlayCode" runat="server" />
            費用種類 <asp:DropDownList ID="ddlActPayeeKind" runat="server" />
            <asp:Button ID="btnReturnSelectData" runat="server" Text="確認" OnClick="btnReturnSelectData_Click" />
        </asp:Panel>
        <input type="hidden" id="hdfMenuID" runat="server" />
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:TemplateField HeaderText="選取">
                    <ItemTemplate>
                        <asp:CheckBox ID="chkSelect" runat="server" />
                        <asp:Label ID="lblOTDataKey" runat="server" Text='<%# Eval("otdCode") %>' />
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="otdDate" HeaderText="加班日期" />
                <asp:BoundField DataField="otdPayCode" HeaderText="受款人代號" />
                <asp:BoundField DataField="otdPayName" HeaderText="受款人姓名" />
                <asp:BoundField DataField="otdAmount" HeaderText="金額" DataFormatString="{0:N0}" />
            </Columns>
        </asp:GridView>
    </form>
</body>
</html>
