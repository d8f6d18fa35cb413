<%@ Page Language="C#" MasterPageFile="~/MSingleStaff.master" Inherits="WebReports2.PSingleStaff" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server" />
