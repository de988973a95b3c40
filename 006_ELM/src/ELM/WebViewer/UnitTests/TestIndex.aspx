<%@ Page language="c#" AutoEventWireup="false" Inherits="ELM.WebViewer.UnitTests.TestIndexPage" %>
<html><body><form runat="server"></form></body></html>
