<%@ Page Language="C#" MasterPageFile="~/MOptions.master" Inherits="WebReports2.POptions" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server" />
