<%@ Page Language="C#" Inherits="LorleVik.Controller.download" %>
