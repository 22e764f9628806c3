<%@ Page Language="C#" AutoEventWireup="true" Inherits="AJAXDataFetcher" %>
