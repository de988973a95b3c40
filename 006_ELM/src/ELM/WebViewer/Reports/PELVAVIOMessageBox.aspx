<%@ Page language="c#" Inherits="ELM.WebViewer.Reports.PELVAVIOMessageBox" %>
<body id="body" runat="server"></body>
