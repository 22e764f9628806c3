<%@ Control Language="C#" Inherits="UserControls_OrderBookUC" %>
