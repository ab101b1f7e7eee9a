<%@ Application Language="C#" Inherits="zenraLix.innUtilsV2.Global" %>
