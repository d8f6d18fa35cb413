<%@ Page Language="C#" MasterPageFile="~/MMailReports.master" Inherits="WebReports2.PMailReports" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server" />
