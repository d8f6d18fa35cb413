<%@ Control Language="C#" Inherits="WebReports2.WUC_GridJobs" %>
<asp:DataGrid ID="dgJobs" runat="server" AutoGenerateColumns="false" ShowFooter="true" CssClass="grid">
  <Columns>
    <asp:BoundColumn DataField="recno" HeaderText="#" />
    <asp:BoundColumn DataField="real_start_time" DataFormatString="{0:g}" />
    <asp:HyperLinkColumn DataTextField="session_name" DataNavigateUrlField="r_visit" DataNavigateUrlFormatString="PSingleSession.aspx?recno={0}" />
    <asp:HyperLinkColumn DataTextField="service_name" DataNavigateUrlField="r_service" DataNavigateUrlFormatString="PSingleService.aspx?recno={0}" />
    <asp:BoundColumn DataField="session_name" Visible="false" />
    <asp:BoundColumn DataField="service_name" Visible="false" />
    <asp:BoundColumn DataField="amount" DataFormatString="{0:0.##}" />
    <asp:BoundColumn DataField="cost2" DataFormatString="{0:c}" />
  </Columns>
</asp:DataGrid>
<% if ((Page is WebReports2.PGroupJob) && (Request["pageview"] != "solid")) { %>
<p class="export">
  <asp:Button ID="btnGenerateXLS" runat="server" Text="Export to XLS" OnClick="btnGenerateXLS_Click" />
  <asp:Button ID="btnGenerateHTML" runat="server" Text="Export to HTML" OnClick="btnGenerateHTML_Click" />
</p>
<% } %>
