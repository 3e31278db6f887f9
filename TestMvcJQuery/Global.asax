<%@ Application Inherits="TestMvcJQuery.MvcApplication" %>
