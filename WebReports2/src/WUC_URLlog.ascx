<%@ Control Language="C#" Inherits="WebReports2.WUC_URLlog" %>
<asp:DataGrid ID="dgURLlog" runat="server" AutoGenerateColumns="false" CssClass="grid">
  <HeaderStyle CssClass="gridheader" />
  <AlternatingItemStyle CssClass="gridalt" />
  <Columns>
    <asp:BoundColumn DataField="url_date" DataFormatString="{0:g}" />
    <asp:BoundColumn DataField="source_ip" />
    <asp:BoundColumn DataField="host" />
    <asp:BoundColumn DataField="file" />
  </Columns>
</asp:DataGrid>
