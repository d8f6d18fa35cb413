<%@ Page Language="C#" MasterPageFile="~/MGroupTopup.master" Inherits="WebReports2.PGroupTopup" %>
