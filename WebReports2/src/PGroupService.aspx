<%@ Page Language="C#" MasterPageFile="~/MGroupService.master" Inherits="WebReports2.PGroupService" %>
