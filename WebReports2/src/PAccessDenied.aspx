<%@ Page Language="C#" MasterPageFile="~/MAccessDenied.master" Inherits="WebReports2.PAccessDenied" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server" />
