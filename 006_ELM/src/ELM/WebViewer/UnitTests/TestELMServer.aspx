<%@ Page language="c#" AutoEventWireup="false" Inherits="ELM.WebViewer.UnitTests.TestELMServer" %>
<html><body><form runat="server"></form></body></html>
