<%@ Page Language="C#" Inherits="WebReports2.GetObject" %>
<html>
<body>
  <form id="form1" runat="server">
  </form>
</body>
</html>
