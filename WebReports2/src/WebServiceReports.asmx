<%@ WebService Language="C#" Class="WebReports2.WebServiceReports" %>
