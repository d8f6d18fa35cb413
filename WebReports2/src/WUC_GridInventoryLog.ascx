<%@ Control Language="C#" Inherits="WebReports2.WUC_GridInventoryLog" %>
<asp:DataGrid ID="dgInventoryLog" runat="server" AutoGenerateColumns="false" CssClass="grid">
  <HeaderStyle CssClass="gridheader" />
  <AlternatingItemStyle CssClass="gridalt" />
  <Columns>
    <asp:BoundColumn DataField="bdate" DataFormatString="{0:g}" />
    <asp:BoundColumn DataField="user_name" />
    <asp:BoundColumn DataField="amount" />
  </Columns>
</asp:DataGrid>
