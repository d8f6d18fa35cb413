<%@ Control Language="C#" Inherits="WebReports2.WUC_GridServices" %>
<asp:DataGrid ID="dgServices" runat="server" AutoGenerateColumns="false" ShowFooter="true" CssClass="grid">
  <Columns>
    <asp:BoundColumn DataField="recno" HeaderText="#" />
    <asp:HyperLinkColumn DataTextField="name" DataNavigateUrlField="recno" DataNavigateUrlFormatString="PSingleService.aspx?recno={0}" />
    <asp:BoundColumn DataField="name" Visible="false" />
    <asp:BoundColumn DataField="webrep_units" DataFormatString="{0:0.##}" />
    <asp:BoundColumn DataField="unit_name" />
    <asp:BoundColumn DataField="webrep_amount" DataFormatString="{0:c}" />
  </Columns>
</asp:DataGrid>
