<%@ Page Language="C#" MasterPageFile="~/MSingleCustomer.master" Inherits="WebReports2.PSingleCustomer" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server" />
