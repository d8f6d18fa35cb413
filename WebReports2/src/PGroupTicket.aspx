<%@ Page Language="C#" MasterPageFile="~/MGroupTicket.master" Inherits="WebReports2.PGroupTicket" %>
