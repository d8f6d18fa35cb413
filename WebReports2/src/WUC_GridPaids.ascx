<%@ Control Language="C#" Inherits="WebReports2.WUC_GridPaids" %>
<asp:DataGrid ID="dgPaids" runat="server" AutoGenerateColumns="false" ShowFooter="true" CssClass="grid">
  <HeaderStyle CssClass="gridheader" />
  <FooterStyle CssClass="gridfooter" />
  <AlternatingItemStyle CssClass="gridalt" />
  <Columns>
    <asp:BoundColumn DataField="bdate" DataFormatString="{0:g}" />
    <asp:HyperLinkColumn DataNavigateUrlField="r_visit" DataNavigateUrlFormatString="PSingleSession.aspx?recno={0}" DataTextField="r_visit" />
    <asp:HyperLinkColumn DataNavigateUrlField="r_shift" DataNavigateUrlFormatString="PSingleShift.aspx?recno={0}" DataTextField="r_shift" />
    <asp:BoundColumn DataField="r_visit" HeaderText="Session" Visible="false" />
    <asp:BoundColumn DataField="r_shift" HeaderText="Shift" Visible="false" />
    <asp:BoundColumn DataField="amount" DataFormatString="{0:c}" />
  </Columns>
</asp:DataGrid>
