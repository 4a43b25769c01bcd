<%@ Page Language="C#" AutoEventWireup="true" Inherits="sitemap" ContentType="text/xml" %>
