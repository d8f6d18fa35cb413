<%@ Control Language="C#" Inherits="WebReports2.WUC_GridInventoryTurnover" %>
<asp:DataGrid ID="dgInventoryTurnover" runat="server" AutoGenerateColumns="false" CssClass="grid">
  <Columns>
    <asp:BoundColumn DataField="service_recno" HeaderText="#" />
    <asp:HyperLinkColumn DataTextField="service_name" DataNavigateUrlField="service_recno" DataNavigateUrlFormatString="PSingleInventory.aspx?recno={0}" />
    <asp:BoundColumn DataField="service_name" Visible="false" />
    <asp:BoundColumn DataField="amount_bal1" DataFormatString="{0:0.##}" />
    <asp:BoundColumn DataField="amount_in" DataFormatString="{0:0.##}" />
    <asp:BoundColumn DataField="amount_out" DataFormatString="{0:0.##}" />
    <asp:BoundColumn DataField="amount_bal2" DataFormatString="{0:0.##}" />
  </Columns>
</asp:DataGrid>
