/*
 * Starts the Blazor WebAssembly client: it mounts App and HeadOutlet, registers an HttpClient on
 * the host address plus MudBlazor and both API services, then copies BaseApiUrl from configuration
 * into BaseService.
 */
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using MudBlazor.Services;
using WebCliente;
using WebCliente.Services;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) });
builder.Services.AddMudServices();
builder.Services.AddScoped<AcessoService>();
builder.Services.AddScoped<ClienteService>();

BaseService.BaseApiUrl = builder.Configuration["BaseApiUrl"]!;

await builder.Build().RunAsync();
