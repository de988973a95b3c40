<%@ Page language="c#" AutoEventWireup="false" Inherits="ELM.WebViewer.UnitTests.TestDateChooser" %>
<html><body><form runat="server"></form></body></html>
