<%@ Page Language="C#" MasterPageFile="~/MLogin.master" Inherits="WebReports2.PLogin" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server" />
