<%@ Page Language="C#" MasterPageFile="~/MTotals.master" Inherits="WebReports2.PTotals" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server" />
