<%@ Control Language="C#" Inherits="WebReports2.WUC_GridAccess" %>
<asp:DataGrid ID="dgUserAccess" runat="server" AutoGenerateColumns="false" CssClass="grid"
    OnDataBinding="dgUserAccess_DataBinding" OnItemDataBound="dgUserAccess_ItemDataBound">
  <HeaderStyle CssClass="gridheader" />
  <Columns>
    <asp:BoundColumn DataField="recno" HeaderText="No." />
    <asp:BoundColumn DataField="nick" />
    <asp:BoundColumn DataField="fname" />
    <asp:TemplateColumn>
      <ItemTemplate>
        <asp:CheckBoxList ID="CheckBoxListReports" runat="server" RepeatColumns="4" ClientIDMode="AutoID">
          <asp:ListItem Value="Today" />
          <asp:ListItem Value="Overall" />
          <asp:ListItem Value="Customers" />
          <asp:ListItem Value="Tickets" />
          <asp:ListItem Value="TopUps" />
          <asp:ListItem Value="Shifts" />
          <asp:ListItem Value="Sessions" />
          <asp:ListItem Value="Services" />
          <asp:ListItem Value="Terminals" />
          <asp:ListItem Value="Inventory" />
          <asp:ListItem Value="Staff" />
          <asp:ListItem Value="Payload" />
          <asp:ListItem Value="RegisterLog" Text="Register log" />
        </asp:CheckBoxList>
      </ItemTemplate>
    </asp:TemplateColumn>
  </Columns>
</asp:DataGrid>
