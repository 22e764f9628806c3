<%@ Control Language="C#" Inherits="UserControls_LookupUC" %>
