<%@ Page language="c#" AutoEventWireup="false" Inherits="ELM.WebViewer.Reports.ErrorDetails" %>
<body id="body" runat="server"></body>
