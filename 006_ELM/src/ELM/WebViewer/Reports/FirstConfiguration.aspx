<%@ Page language="c#" AutoEventWireup="false" Inherits="ELM.WebViewer.Reports.FirstConfiguration" %>
<body id="body" runat="server"></body>
