<%@ Application Inherits="ELM.Global" %>
