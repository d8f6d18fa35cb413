<%@ Control Language="C#" Inherits="WebReports2.WUC_GridRegisterLog" %>
<asp:DataGrid ID="dgRegisterLog" runat="server" AutoGenerateColumns="false" CssClass="grid">
  <Columns>
    <asp:BoundColumn DataField="client_fname" HeaderText="Name" />
    <asp:BoundColumn DataField="client_address" HeaderText="Address" />
    <asp:BoundColumn DataField="client_gender" HeaderText="Gender" />
    <asp:BoundColumn DataField="client_phone" HeaderText="Phone" />
    <asp:BoundColumn DataField="client_document" HeaderText="Document" />
    <asp:BoundColumn DataField="station_name" HeaderText="Terminal" />
    <asp:BoundColumn DataField="job_real_start_time" HeaderText="In" DataFormatString="{0:g}" />
    <asp:BoundColumn DataField="log_out_time" HeaderText="Out" DataFormatString="{0:g}" />
  </Columns>
</asp:DataGrid>
