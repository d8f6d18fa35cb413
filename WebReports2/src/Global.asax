<%@ Application Inherits="WebReports2.Global" Language="C#" %>
