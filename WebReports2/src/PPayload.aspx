<%@ Page Language="C#" MasterPageFile="~/MPayload.master" Inherits="WebReports2.PPayload" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server" />
