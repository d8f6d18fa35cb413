<%@ Page Language="C#" MasterPageFile="~/MGroupCustomer.master" Inherits="WebReports2.PGroupCustomer" %>
