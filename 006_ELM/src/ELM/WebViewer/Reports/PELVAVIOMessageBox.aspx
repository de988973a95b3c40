<%@ Page language="c#" EnableViewState="false" Inherits="ELM.WebViewer.Reports.PELVAVIOMessageBox" %>
<body id="body" runat="server"></body>
