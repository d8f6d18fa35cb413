<%@ Page Language="C#" Inherits="talkback2" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head><title>TalvaFen. Talkback</title>
  <link rel="stylesheet" type="text/css" href="WebReports2.css" />
</head>
<body>
  <form id="form1" runat="server">
    <h1>Talkback</h1>
    <p><a href="PMainMenu.aspx">Main menu</a></p>
  </form>
</body>
</html>
