<%@ Page Language="C#" AutoEventWireup="true" Inherits="web_spic" %>
