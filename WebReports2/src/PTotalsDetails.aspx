<%@ Page Language="C#" MasterPageFile="~/MTotalsDetails.master" Inherits="WebReports2.PTotalsDetails" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server" />
