<%@ Control Language="C#" Inherits="UserControls_TradeBookUC" %>
