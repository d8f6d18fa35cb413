<%@ Control Language="C#" Inherits="WebReports2.WUC_GridTopups" %>
<asp:DataGrid ID="dgTopups" runat="server" AutoGenerateColumns="false" ShowFooter="true" CssClass="grid">
  <Columns>
    <asp:BoundColumn DataField="recno" HeaderText="#" />
    <asp:BoundColumn DataField="reg_date" DataFormatString="{0:g}" />
    <asp:HyperLinkColumn DataTextField="customer_name" DataNavigateUrlField="r_client" DataNavigateUrlFormatString="PSingleCustomer.aspx?recno={0}" />
    <asp:BoundColumn DataField="customer_name" Visible="false" />
    <asp:BoundColumn DataField="delta" DataFormatString="{0:c}" />
    <asp:BoundColumn DataField="receipt_num" HeaderText="Receipt" />
    <asp:BoundColumn DataField="webrep_promotion" />
    <asp:BoundColumn DataField="comments" />
  </Columns>
</asp:DataGrid>
