using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

// Serves the example's Blazor pages, rendered on the server (no interactive circuit: the
// dashboard's Dashboard.razor.js module is absent), and its MVC diagram page (/).
var builder = WebApplication.CreateBuilder(args);
builder.Services.AddRazorComponents();
builder.Services.AddControllersWithViews();

var app = builder.Build();
app.UseAntiforgery();
app.MapRazorComponents<AspNetCore.Components.App>();
app.MapControllers();
app.Run();
