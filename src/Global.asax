<%@ Application Inherits="belletra.com.MvcApplication" %>
