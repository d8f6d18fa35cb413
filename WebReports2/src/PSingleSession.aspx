<%@ Page Language="C#" MasterPageFile="~/MSingleSession.master" Inherits="WebReports2.PSingleSession" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server" />
