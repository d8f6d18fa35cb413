<%@ Page Language="C#" Inherits="WebReports2.MailStatAndGo" %>
<html>
<head><title>Mail reports</title></head>
<body>
  <form id="form1" runat="server">
    <div id="ResultOfCallStartInternal" runat="server"></div>
  </form>
</body>
</html>
