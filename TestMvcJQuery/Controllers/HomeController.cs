/*
 * Fills the injected IDateData with fixed sample dates and text and renders the Index view with
 * it. Info answers a name with a JSON greeting. InfoPost reads txtField from the posted form, puts
 * a greeting in ViewData and renders the same Index view.
 */
using System;
using System.Web.Mvc;
using TestMvcJQuery.Interfaces;
using TestMvcJQuery.Models;

namespace TestMvcJQuery.Controllers
{
	public class HomeController : Controller
	{
		private IDateData dateData;

		// MVC's controller factory calls this one, so the app runs with its own DateData.
		public HomeController() : this(new DateData())
		{
		}

		public HomeController(IDateData dateData)
		{
			this.dateData = dateData;
		}

		public ActionResult Index()
		{
			ViewBag.Message = "Date Calculations";
			dateData.DateFrom = "12/01/2012";
			dateData.DateTo = "23/07/2012 12:59:13";
			dateData.TextArea = "Hello from controller";
			return View("Index", dateData);
		}

		public JsonResult Info(string name)
		{
			ViewBag.Message = "Post to info action";
			return Json("Well howdy " + name + "!");
		}

		public ActionResult InfoPost(FormCollection form)
		{
			var name = form["txtField"];
			// An empty or missing txtField gives "Well howdy poster"; a name such as Ann gives
			// "Well howdy Ann poster".
			ViewData["response"] = "Well howdy " + (String.IsNullOrEmpty(name) ? "" : name + " ") + "poster";
			return View("../Home/Index", dateData);
		}
	}
}
