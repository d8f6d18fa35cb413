<%@ Page Language="C#" MasterPageFile="~/MGroupTerminal.master" Inherits="WebReports2.PGroupTerminal" %>
