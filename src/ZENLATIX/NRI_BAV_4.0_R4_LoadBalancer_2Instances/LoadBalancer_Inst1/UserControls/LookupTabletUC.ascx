<%@ Control Language="C#" Inherits="UserControls_LookupTabletUC" %>
