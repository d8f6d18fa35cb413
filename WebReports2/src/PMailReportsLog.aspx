<%@ Page Language="C#" MasterPageFile="~/MMailReportsLog.master" Inherits="WebReports2.PMailReportsLog" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server" />
