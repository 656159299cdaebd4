<%@ Page Language="C#" Inherits="LogOff" %>
