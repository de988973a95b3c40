<%@ Page language="c#" EnableViewState="false" AutoEventWireup="false" Inherits="ELM.WebViewer.Reports.ReportPage" %>
