<%@ Page Language="C#" MasterPageFile="~/MSingleService.master" Inherits="WebReports2.PSingleService" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server" />
