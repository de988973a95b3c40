<%@ Page language="c#" AutoEventWireup="false" Inherits="ELM.WebViewer.Reports.ReportHistory" %>
<body id="body" runat="server"></body>
