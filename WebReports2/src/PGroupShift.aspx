<%@ Page Language="C#" MasterPageFile="~/MGroupShift.master" Inherits="WebReports2.PGroupShift" %>
