<%@ Control Language="C#" Inherits="WebReports2.WUC_GridSessions" %>
<asp:DataGrid ID="dgSessions" runat="server" AutoGenerateColumns="false" ShowFooter="true" CssClass="grid">
  <Columns>
    <asp:BoundColumn DataField="recno" HeaderText="#" />
    <asp:BoundColumn DataField="visit_date" DataFormatString="{0:g}" />
    <asp:BoundColumn DataField="close_date" DataFormatString="{0:g}" />
    <asp:HyperLinkColumn DataTextField="name" DataNavigateUrlField="recno" DataNavigateUrlFormatString="PSingleSession.aspx?recno={0}" />
    <asp:BoundColumn DataField="name" Visible="false" />
    <asp:BoundColumn DataField="balance" DataFormatString="{0:c}" />
    <asp:BoundColumn DataField="webrep_minutes" DataFormatString="{0:0}" />
    <asp:BoundColumn DataField="webrep_amount" DataFormatString="{0:c}" />
    <asp:BoundColumn DataField="payed_money" DataFormatString="{0:c}" />
    <asp:BoundColumn DataField="webrep_receipt" />
  </Columns>
</asp:DataGrid>
