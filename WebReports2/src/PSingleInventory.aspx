<%@ Page Language="C#" MasterPageFile="~/MSingleInventory.master" Inherits="WebReports2.PSingleInventory" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server" />
