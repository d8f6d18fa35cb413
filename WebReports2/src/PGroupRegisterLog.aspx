<%@ Page Language="C#" MasterPageFile="~/MGroupRegisterLog.master" Inherits="WebReports2.PGroupRegisterLog" %>
