<%@ Control Language="C#" Inherits="WebReports2.WUC_GridTickets" %>
<asp:DataGrid ID="dgTickets" runat="server" AutoGenerateColumns="false" CssClass="grid">
  <Columns>
    <asp:BoundColumn DataField="recno" HeaderText="#" />
    <asp:BoundColumn DataField="bdate" DataFormatString="{0:g}" />
    <asp:BoundColumn DataField="mdate" DataFormatString="{0:g}" />
    <asp:HyperLinkColumn DataTextField="nick" DataNavigateUrlField="recno" DataNavigateUrlFormatString="PSingleCustomer.aspx?recno={0}" />
    <asp:BoundColumn DataField="nick" Visible="false" />
    <asp:BoundColumn DataField="pricing_name" />
    <asp:BoundColumn DataField="face_value" DataFormatString="{0:c}" />
    <asp:BoundColumn DataField="balance" DataFormatString="{0:c}" />
    <asp:BoundColumn DataField="owner_name" />
    <asp:BoundColumn DataField="expire_date" DataFormatString="{0:d}" />
  </Columns>
</asp:DataGrid>
