<%@ Page Language="C#" MasterPageFile="~/MGroupInventoryTurnover.master" Inherits="WebReports2.PGroupInventoryTurnover" %>
