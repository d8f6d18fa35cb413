<%@ Page Language="C#" MasterPageFile="~/MSingleTerminal.master" Inherits="WebReports2.PSingleTerminal" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server" />
