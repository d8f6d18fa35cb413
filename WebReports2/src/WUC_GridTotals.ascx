<%@ Control Language="C#" Inherits="WebReports2.WUC_GridTotals" %>
<asp:DataGrid ID="dgTotals" runat="server" AutoGenerateColumns="false" ShowFooter="true" CssClass="grid">
  <HeaderStyle CssClass="gridheader" />
  <FooterStyle CssClass="gridfooter" />
  <AlternatingItemStyle CssClass="gridalt" />
  <Columns>
    <asp:HyperLinkColumn DataNavigateUrlField="span_url" DataTextField="span_name" />
    <asp:BoundColumn DataField="span_name" HeaderText="Period" Visible="false" />
    <asp:BoundColumn DataField="sessions" />
    <asp:BoundColumn DataField="services" DataFormatString="{0:c}" />
    <asp:BoundColumn DataField="promotion" DataFormatString="{0:c}" />
    <asp:BoundColumn DataField="topups" DataFormatString="{0:c}" />
    <asp:BoundColumn DataField="postpaids" DataFormatString="{0:c}" />
    <asp:BoundColumn DataField="income" DataFormatString="{0:c}" />
    <asp:BoundColumn DataField="minutes" />
  </Columns>
</asp:DataGrid>
