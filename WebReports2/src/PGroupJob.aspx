<%@ Page Language="C#" MasterPageFile="~/MGroupJob.master" Inherits="WebReports2.PGroupJob" %>
