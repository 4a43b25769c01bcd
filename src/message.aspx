<%@ Page Language="C#" AutoEventWireup="true" Inherits="message" %>
