<%@ Page Language="C#" AutoEventWireup="true" CodeFile="settingOtherIncome.aspx.cs" Inherits="Preferences_settingOtherIncome" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Other Income</title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:LinkButton ID="linAddOtherIncome" runat="server" OnClick="linAddOtherIncome_Click">Add Other Income</asp:LinkButton>
        <asp:Label ID="lbTable" runat="server" />
        <asp:Label ID="lbError" runat="server" ForeColor="Red" />
    </form>
</body>
</html>
