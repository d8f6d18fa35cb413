<%@ Page Language="C#" MasterPageFile="~/MGroupStaff.master" Inherits="WebReports2.PGroupStaff" %>
