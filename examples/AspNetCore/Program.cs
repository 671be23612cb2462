using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

// Serves the example's Blazor pages, rendered on the server (no interactive circuit: the
// dashboard's Dashboard.razor.js module is absent).
var builder = WebApplication.CreateBuilder(args);
builder.Services.AddRazorComponents();

var app = builder.Build();
app.UseAntiforgery();
app.MapRazorComponents<AspNetCore.Components.App>();
app.Run();
