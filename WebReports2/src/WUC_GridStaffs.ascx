<%@ Control Language="C#" Inherits="WebReports2.WUC_GridStaffs" %>
<asp:DataGrid ID="dgStaffs" runat="server" AutoGenerateColumns="false" CssClass="grid">
  <Columns>
    <asp:HyperLinkColumn DataTextField="client_nick" DataNavigateUrlField="client_recno" DataNavigateUrlFormatString="PSingleStaff.aspx?recno={0}" />
    <asp:BoundColumn DataField="client_nick" Visible="false" />
    <asp:BoundColumn DataField="shift_amount" />
    <asp:BoundColumn DataField="balance_delta" DataFormatString="{0:c}" />
    <asp:BoundColumn DataField="paid_amount" DataFormatString="{0:c}" />
    <asp:BoundColumn DataField="total_amount" DataFormatString="{0:c}" />
  </Columns>
</asp:DataGrid>
