<%@ Page Language="C#" AutoEventWireup="true" Inherits="Trading_CombinedDepth" %>
