using Bunit;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using MudBlazor.Services;
using WebCliente.Services;

namespace WebCliente.Tests
{
    public class PortalTests : BunitContext
    {
        public PortalTests()
        {
            JSInterop.Mode = JSRuntimeMode.Loose;
            Services.AddMudServices();
            Services.AddSingleton<IConfiguration>(new ConfigurationBuilder().Build());
            Services.AddSingleton(new HttpClient());
            Services.AddScoped<AcessoService>();
            Services.AddScoped<ClienteService>();
        }

        [Fact]
        public void Portal_MostraFormularioEPedeCamposObrigatorios()
        {
            var page = Render<WebCliente.Pages.Index>();
            Assert.Contains("Sistema de Cobrança", page.Markup);
            Assert.Equal(new[] { "CPF", "Celular", "Codigo" }, page.FindAll("label").Select(l => l.TextContent.TrimEnd('*')));

            page.FindAll("button").Single(b => b.TextContent == "Confirmar").Click();

            page.WaitForAssertion(() => Assert.Equal(3, page.FindAll(".mud-input-helper-text").Count(e => e.TextContent == "Obrigatório!")));
        }
    }
}
