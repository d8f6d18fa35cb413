<%@ Control Language="C#" Inherits="WebReports2.WUC_PayloadByHour" %>
<asp:DataGrid ID="dgPayloadByHour" runat="server" AutoGenerateColumns="false" ShowFooter="true" CssClass="grid">
  <HeaderStyle CssClass="gridheader" />
  <FooterStyle CssClass="gridfooter" />
  <AlternatingItemStyle CssClass="gridalt" />
  <Columns>
    <asp:BoundColumn DataField="hour_of_day" />
    <asp:BoundColumn DataField="minutes_of_job" />
    <asp:BoundColumn DataField="minutes_of_plan" />
    <asp:BoundColumn DataField="payload" DataFormatString="{0:0.0}" />
  </Columns>
</asp:DataGrid>
