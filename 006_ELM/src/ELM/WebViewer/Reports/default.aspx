<%@ Page language="c#" AutoEventWireup="false" Inherits="ELM.WebViewer.Reports._default" %>
<body id="body" runat="server"></body>
