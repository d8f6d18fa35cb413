<%@ Page Language="C#" MasterPageFile="~/MURLlog.master" Inherits="WebReports2.PURLlog" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server" />
