/*
 * Registers one MVC route: /Shop/Edit/5 selects controller Shop, action Edit and id 5, and an
 * empty path reaches the Admin controller's Login action.
 */
using System.Web.Mvc;
using System.Web.Routing;

namespace belletra.com
{
    public class RouteConfig
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.MapRoute(
                name: "Default",
                url: "{controller}/{action}/{id}",
                defaults: new { controller = "Admin", action = "Login", id = UrlParameter.Optional }
            );
        }
    }
}
