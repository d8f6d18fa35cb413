<%@ Page Language="C#" MasterPageFile="~/MAccess.master" Inherits="WebReports2.PAccess" %>
