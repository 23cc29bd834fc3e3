/*
 * Renders the start, viewer and designer pages, each through its default view.
 */
namespace Example.Controllers {
	using Microsoft.AspNetCore.Mvc;

	public class HomeController : Controller {
		public IActionResult Index() => View();
		public IActionResult Viewer() => View();
		public IActionResult Designer() => View();
	}
}
