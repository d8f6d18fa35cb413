<%@ Control Language="C#" Inherits="WebReports2.WUC_GridCustomers" %>
<asp:DataGrid ID="dgCustomers" runat="server" AutoGenerateColumns="false" ShowFooter="true" CssClass="grid">
  <Columns>
    <asp:BoundColumn DataField="recno" HeaderText="#" />
    <asp:BoundColumn DataField="bdate" DataFormatString="{0:g}" />
    <asp:BoundColumn DataField="mdate" DataFormatString="{0:g}" />
    <asp:HyperLinkColumn DataTextField="nick" DataNavigateUrlField="recno" DataNavigateUrlFormatString="PSingleCustomer.aspx?recno={0}" />
    <asp:BoundColumn DataField="nick" Visible="false" />
    <asp:BoundColumn DataField="fname" />
    <asp:BoundColumn DataField="webrep_payment_name" />
    <asp:BoundColumn DataField="pricing_name" />
    <asp:BoundColumn DataField="balance" DataFormatString="{0:c}" />
  </Columns>
</asp:DataGrid>
