<%@ Control Language="C#" Inherits="WebReports2.WUC_GridTerminals" %>
<asp:DataGrid ID="dgTerminals" runat="server" AutoGenerateColumns="false" ShowFooter="true" CssClass="grid">
  <Columns>
    <asp:BoundColumn DataField="recno" HeaderText="#" />
    <asp:BoundColumn DataField="bdate" DataFormatString="{0:g}" />
    <asp:BoundColumn DataField="mdate" DataFormatString="{0:g}" />
    <asp:HyperLinkColumn DataTextField="name" DataNavigateUrlField="recno" DataNavigateUrlFormatString="PSingleTerminal.aspx?recno={0}" />
    <asp:BoundColumn DataField="name" Visible="false" />
    <asp:BoundColumn DataField="recno" Visible="false" />
    <asp:BoundColumn DataField="webrep_minutes" DataFormatString="{0:0}" />
    <asp:BoundColumn DataField="webrep_amount" DataFormatString="{0:c}" />
  </Columns>
</asp:DataGrid>
