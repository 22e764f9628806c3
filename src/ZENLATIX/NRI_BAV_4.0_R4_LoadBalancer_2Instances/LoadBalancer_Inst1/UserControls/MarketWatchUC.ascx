<%@ Control Language="C#" Inherits="UserControls_MarketWatchUC" %>
