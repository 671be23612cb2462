using System;
using System.Collections.Generic;
using IxvoTran.Diagramming.Mvc;
using Microsoft.AspNetCore.Mvc;

namespace AspNetCore.Controllers
{
	/// <summary>
	/// The diagram page: 064's MVC DiagramView with a palette, an overview, a ruler, a zoom control
	/// and a node list beside it. Each control the page shows is made here; one that stops (a
	/// Diagram stops at the core's hidden string table) is left off the page, which shows where
	/// it stopped instead.
	/// </summary>
	public class DiagramController : Controller
	{
		[HttpGet("/")]
		public IActionResult Index()
		{
			return Show(() => new DiagramView("diagram"));
		}

		/// <summary>
		/// Takes the diagram back from the form the view's client posts.
		/// </summary>
		[HttpPost("/")]
		public IActionResult Post()
		{
			return Show(() => DiagramView.FromRequest("diagram", Request));
		}

		IActionResult Show(Func<DiagramView> view)
		{
			var stops = new List<string>();
			ViewData["DiagramView"] = Make(view, stops);
			ViewData["Palette"] = Make(() => new Palette("palette"), stops);
			ViewData["Overview"] = Make(() => new Overview("overview", "diagram"), stops);
			ViewData["Ruler"] = Make(() => new Ruler("ruler", "diagram"), stops);
			ViewData["ZoomControl"] = Make(() => new ZoomControl("zoomer", "diagram"), stops);
			ViewData["NodeListView"] = Make(() => new NodeListView("nodeList"), stops);
			ViewData["Stops"] = stops;
			return View("Index");
		}

		static T Make<T>(Func<T> create, List<string> stops) where T : class
		{
			try
			{
				return create();
			}
			catch (Exception e)
			{
				stops.Add(typeof(T).Name + ": " + e);
				return null;
			}
		}
	}
}
