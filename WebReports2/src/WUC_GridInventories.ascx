<%@ Control Language="C#" Inherits="WebReports2.WUC_GridInventories" %>
<asp:DataGrid ID="dgInventories" runat="server" AutoGenerateColumns="false" CssClass="grid">
  <Columns>
    <asp:BoundColumn DataField="service_recno" HeaderText="#" />
    <asp:HyperLinkColumn DataTextField="service_name" DataNavigateUrlField="service_recno" DataNavigateUrlFormatString="PSingleInventory.aspx?recno={0}" />
    <asp:BoundColumn DataField="service_name" Visible="false" />
    <asp:BoundColumn DataField="amount" DataFormatString="{0:0.##}" />
  </Columns>
</asp:DataGrid>
