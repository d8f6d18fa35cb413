<%@ Control Language="C#" Inherits="WebReports2.WUC_GridShifts" %>
<asp:DataGrid ID="dgShifts" runat="server" AutoGenerateColumns="false" CssClass="grid" OnItemDataBound="dgShifts_ItemDataBound">
  <Columns>
    <asp:HyperLinkColumn HeaderText="#" DataTextField="recno" DataNavigateUrlField="recno" DataNavigateUrlFormatString="PSingleShift.aspx?recno={0}" />
    <asp:BoundColumn DataField="recno" HeaderText="#" Visible="false" />
    <asp:BoundColumn DataField="start_date" DataFormatString="{0:g}" />
    <asp:BoundColumn DataField="stop_date" DataFormatString="{0:g}" />
    <asp:BoundColumn DataField="cash_desk_name" />
    <asp:BoundColumn DataField="oper1_name" />
    <asp:BoundColumn DataField="oper2_name" />
    <asp:BoundColumn DataField="start_calc" DataFormatString="{0:c}" />
    <asp:BoundColumn DataField="start_fact" DataFormatString="{0:c}" />
    <asp:BoundColumn DataField="payed_money" DataFormatString="{0:c}" />
    <asp:BoundColumn DataField="stop_calc" DataFormatString="{0:c}" />
    <asp:BoundColumn DataField="stop_fact" DataFormatString="{0:c}" />
  </Columns>
</asp:DataGrid>
