<%@ Page Language="C#" MasterPageFile="~/MGroupSession.master" Inherits="WebReports2.PGroupSession" %>
