/*
 * Starts an ASP.NET Core MVC site that hosts the reporting document viewer and report designer.
 * The viewer keeps its documents, reports and exported files in three separate folders under
 * Storage in the content root. The designer's data source wizard gets the config-file connection
 * strings provider. Static files are served, then reporting is set up, and requests are routed to
 * controllers through the default route.
 */
using System.IO;
using DevExpress.AspNetCore;
using DevExpress.AspNetCore.Reporting;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

var builder = WebApplication.CreateBuilder(args);
string storage = Path.Combine(builder.Environment.ContentRootPath, "Storage");
builder.Services.AddReporting();
builder.Services.AddMvc().AddDefaultReportingControllers();
builder.Services.ConfigureReportingServices(configurator => configurator
	.ConfigureWebDocumentViewer(viewer => {
		viewer.UseFileDocumentStorage(Path.Combine(storage, "Documents"));
		viewer.UseFileReportStorage(Path.Combine(storage, "Reports"));
		viewer.UseFileExportedDocumentStorage(Path.Combine(storage, "Exported"));
	})
	.ConfigureReportDesigner(designer => designer.RegisterDataSourceWizardConfigFileConnectionStringsProvider()));

var app = builder.Build();
app.UseStaticFiles();
app.UseReporting();
app.MapDefaultControllerRoute();
app.Run();
