<%@ Page Language="C#" MasterPageFile="~/MMainMenu.master" Inherits="WebReports2.PMainMenu" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server" />
