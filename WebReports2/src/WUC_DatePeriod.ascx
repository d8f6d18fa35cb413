<%@ Control Language="C#" Inherits="WebReports2.WUC_DatePeriod" %>
<table class="dateperiod">
  <tr>
    <td><asp:RadioButton ID="SpanPredef" runat="server" GroupName="SpanKind" Checked="true" /></td>
    <td>
      <asp:DropDownList ID="Spans" runat="server">
        <asp:ListItem Value="today">Today</asp:ListItem>
        <asp:ListItem Value="yesterday">Yesterday</asp:ListItem>
        <asp:ListItem Value="thisweek">This week</asp:ListItem>
        <asp:ListItem Value="lastweek">Last week</asp:ListItem>
        <asp:ListItem Value="thismonth">This month</asp:ListItem>
        <asp:ListItem Value="lastmonth">Last month</asp:ListItem>
        <asp:ListItem Value="thisyear">This year</asp:ListItem>
        <asp:ListItem Value="lastyear">Last year</asp:ListItem>
        <asp:ListItem Value="alltime">All time</asp:ListItem>
      </asp:DropDownList>
    </td>
    <td><asp:RadioButton ID="SpanCustom" runat="server" GroupName="SpanKind" /></td>
    <td>
      <asp:TextBox ID="DateFrom" runat="server" Columns="10" /> &ndash;
      <asp:TextBox ID="DateInto" runat="server" Columns="10" />
    </td>
    <td><asp:Button ID="DateRefresh" runat="server" OnClick="DateRefresh_Click" /></td>
  </tr>
</table>
