<%@ Control Language="C#" Inherits="WebReports2.WUC_Payloads" %>
<asp:DataGrid ID="dgPayloads" runat="server" AutoGenerateColumns="false" ShowFooter="true" CssClass="grid">
  <HeaderStyle CssClass="gridheader" />
  <FooterStyle CssClass="gridfooter" />
  <AlternatingItemStyle CssClass="gridalt" />
  <Columns>
    <asp:HyperLinkColumn DataNavigateUrlField="span_url" DataTextField="span_name" HeaderText="Period" />
    <asp:BoundColumn DataField="span_name" HeaderText="Period" Visible="false" />
    <asp:BoundColumn DataField="minutes_of_job" HeaderText="Fact (minutes)" />
    <asp:BoundColumn DataField="minutes_of_plan" HeaderText="Plan (minutes)" />
    <asp:BoundColumn DataField="payload" HeaderText="Payload, %" DataFormatString="{0:0.0}" />
  </Columns>
</asp:DataGrid>
