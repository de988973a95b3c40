<%@ Page language="c#" EnableViewState="false" AutoEventWireup="false" Inherits="ELM.WebViewer.Reports.FirstConfiguration" %>
<body id="body" runat="server"></body>
