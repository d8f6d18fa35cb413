<%@ Page Language="C#" MasterPageFile="~/MGroupInventory.master" Inherits="WebReports2.PGroupInventory" %>
