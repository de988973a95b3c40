<%@ Page language="c#" AutoEventWireup="false" Inherits="ELM.WebViewer.Reports.ReportSettings" %>
<body id="body" runat="server"></body>
