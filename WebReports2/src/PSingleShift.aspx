<%@ Page Language="C#" MasterPageFile="~/MSingleShift.master" Inherits="WebReports2.PSingleShift" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server" />
