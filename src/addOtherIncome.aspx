<%@ Page Language="C#" AutoEventWireup="true" CodeFile="addOtherIncome.aspx.cs" Inherits="Preferences_addOtherIncome" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Other Income</title></head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>Other Income Code</td><td><asp:TextBox ID="txtIncomeCode" runat="server" /></td></tr>
            <tr><td>Other Income Name</td><td><asp:TextBox ID="txtIncomeName" runat="server" /></td></tr>
            <tr><td>Sale Mode</td><td><asp:DropDownList ID="ddlSaleMode" runat="server" DataTextField="SaleModeName" DataValueField="SaleModeID" /></td></tr>
            <tr><td>Other Income Amount</td><td><asp:TextBox ID="txtIncomeAmount" runat="server" /></td></tr>
            <tr><td>Amount or Percent</td><td><asp:DropDownList ID="ddlAmountOrPercent" runat="server">
                <asp:ListItem Value="0">Amount</asp:ListItem>
                <asp:ListItem Value="1">%</asp:ListItem>
            </asp:DropDownList></td></tr>
            <tr><td>Is Default</td><td><asp:CheckBox ID="chkIsDefaultIncome" runat="server" /></td></tr>
            <tr><td>VAT Type</td><td><asp:DropDownList ID="ddlVATType" runat="server">
                <asp:ListItem Value="0">No VAT</asp:ListItem>
                <asp:ListItem Value="1">Include VAT</asp:ListItem>
                <asp:ListItem Value="2">Exclude VAT</asp:ListItem>
            </asp:DropDownList></td></tr>
            <tr><td>Activate</td><td><asp:CheckBox ID="chkActivated" runat="server" Checked="true" /></td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <a href="settingOtherIncome.aspx">Back</a>
        <asp:Label ID="lbError" runat="server" ForeColor="Red" />
    </form>
</body>
</html>
