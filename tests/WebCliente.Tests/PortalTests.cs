/*
 * Each test builds a fresh in-memory API and a temp photo folder, renders the page, fills inputs
 * found by their label and presses buttons found by exact text. Because the page updates after
 * async HTTP calls, checks use WaitForAssertion on the page or on the snackbar provider rendered
 * in the constructor. The helpers chain: Acessar creates an access record and passes the first
 * step, and AcessarEGravar then submits the client data and waits for the photo step.
 */
extern alias Stub;
using AngleSharp.Dom;
using Bunit;
using Finance.Domain.DTO;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using MudBlazor.Services;
using WebCliente.Services;

namespace WebCliente.Tests
{
    // A pagina com os servicos de verdade, falando com o stand-in da Finance API (stubs/FinanceApi) rodando no processo.
    public class PortalTests : BunitContext
    {
        /// <summary>
        /// A valid CPF whose check digits pass ValidateCPF; one test types it masked as
        /// 529.982.247-25.
        /// </summary>
        private const string Cpf = "52998224725";
        private const string Celular = "11988887777";
        private const string Codigo = "ABC123";
        /// <summary>
        /// Created per test instance, handed to the API through the FotosPath setting, and deleted
        /// with its contents in Dispose.
        /// </summary>
        private readonly string fotosPath = Directory.CreateTempSubdirectory().FullName;
        /// <summary>
        /// The extern alias picks the API project's top-level Program, since the client project has
        /// one too.
        /// </summary>
        private readonly WebApplicationFactory<Stub::Program> financeApi;
        private readonly IRenderedComponent<MudSnackbarProvider> snackbar;
        /// <summary>
        /// Body of every API response, filled by Gravador, so a test can check what data the API
        /// sent back.
        /// </summary>
        private readonly List<string> respostas = new();

        public PortalTests()
        {
            // UseSetting overrides FotosPath so photos land in this test's temp folder.
            financeApi = new WebApplicationFactory<Stub::Program>().WithWebHostBuilder(b => b.UseSetting("FotosPath", fotosPath));
            BaseService.BaseApiUrl = "http://localhost";
            DefaultWaitTimeout = TimeSpan.FromSeconds(15);
            // Loose mode answers any JS interop call with a default value, so MudBlazor's JS calls
            // do not fail the render.
            JSInterop.Mode = JSRuntimeMode.Loose;
            Services.AddMudServices();
            Services.AddSingleton<IConfiguration>(new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string?> { ["BuscaCEPEndpoint"] = "http://localhost/ws/%cep%/json/" }).Build());
            // The factory client sends requests in memory to the API host, with Gravador in its
            // handler chain to record each response.
            Services.AddSingleton(financeApi.CreateDefaultClient(new Gravador(respostas)));
            Services.AddScoped<AcessoService>();
            Services.AddScoped<ClienteService>();
            // Rendered once here, so snackbar messages from any page in this test appear in its
            // markup.
            snackbar = Render<MudSnackbarProvider>();
        }

        [Fact]
        public void Portal_MostraFormularioEPedeCamposObrigatorios()
        {
            var page = Render<WebCliente.Pages.Index>();
            Assert.Contains("Sistema de Cobrança", page.Markup);
            // Trimming the asterisk lets labels of required fields compare as plain text.
            Assert.Equal(new[] { "CPF", "Celular", "Codigo" }, page.FindAll("label").Select(l => l.TextContent.TrimEnd('*')));

            Clicar(page, "Confirmar");

            // Submitting with every field empty must show Obrigatório! under all three inputs.
            page.WaitForAssertion(() => Assert.Equal(3, page.FindAll(".mud-input-helper-text").Count(e => e.TextContent == "Obrigatório!")));
        }

        [Fact]
        public async Task Acesso_CodigoCertoLevaAosDados()
        {
            // A second access with another CPF and code must not be returned by the lookup; the
            // last assert checks that no response body carried OUTRO9.
            await Services.GetRequiredService<AcessoService>().PostAsync(new AcessoDTO { Cpf = "11144477735", Celular = Celular, Codigo = "OUTRO9", Sms = 1, Ativo = 1, IdUsuario = 7 });
            // CPF and phone are typed with masks; the asserts below expect only digits in the
            // inputs afterwards.
            var page = Acessar("529.982.247-25", "(11) 98888-7777");

            Assert.Equal(Codigo, Campo(page, "Codigo").GetAttribute("value"));
            Assert.Equal(Cpf, Campo(page, "CPF").GetAttribute("value"));
            Assert.Equal(Celular, Campo(page, "Celular").GetAttribute("value"));
            Assert.DoesNotContain(respostas, r => r.Contains("OUTRO9"));
        }

        /// <summary>
        /// Each row breaks one condition: a bad CPF check digit, a wrong code, a wrong phone, Sms
        /// 0, Ativo 0, or an access already tied to client 9, and each gives its own message.
        /// </summary>
        [Theory]
        [InlineData("52998224726", Celular, Codigo, 1, 1, null, "Ops! CPF inválido!")]
        [InlineData(Cpf, Celular, "ERRADO", 1, 1, null, "[Erro: 001]")]
        [InlineData(Cpf, "11977776666", Codigo, 1, 1, null, "[Erro: 002]")]
        [InlineData(Cpf, Celular, Codigo, 0, 1, null, "[Erro: 003]")]
        [InlineData(Cpf, Celular, Codigo, 1, 0, null, "[Erro: 004]")]
        [InlineData(Cpf, Celular, Codigo, 1, 1, 9, "[Erro: 005]")]
        public void Acesso_RecusaCodigoQueNaoServe(string _cpf, string _celular, string _codigo, int _sms, int _ativo, int? _idCliente, string _mensagem)
        {
            CriarAcesso(_sms, _ativo, _idCliente);
            var page = ConfirmarAcesso(_cpf, _celular, _codigo);

            snackbar.WaitForAssertion(() => Assert.Contains(_mensagem, snackbar.Markup));
            // The page must stay on the first step.
            Assert.DoesNotContain("Preencha seus dados", page.Markup);
        }

        [Fact]
        public void Cep_PreencheEnderecoPeloServicoDeCep()
        {
            var page = Acessar(Cpf, Celular);
            // The adornment button starts the CEP search; with Cep still empty it shows the
            // invalid CEP message.
            page.Find(".mud-input-adornment button").Click();
            snackbar.WaitForAssertion(() => Assert.Contains("Ops! Cep inválido!", snackbar.Markup));

            // 01001000 must be a key in the API's ceps.json for the fields to fill.
            Preencher(page, "Cep", "01001000");
            page.Find(".mud-input-adornment button").Click();

            // Lookup values keep their accents in the inputs; accents are removed only on save, as
            // Dados_GravaClienteEUsaOCodigo shows.
            page.WaitForAssertion(() => Assert.Equal("Praça da Sé", Campo(page, "Endereço").GetAttribute("value")));
            Assert.Equal("Sé", Campo(page, "Bairro").GetAttribute("value"));
            Assert.Equal("São Paulo", Campo(page, "Cidade").GetAttribute("value"));
            Assert.Equal("SP", Campo(page, "UF").GetAttribute("value"));
        }

        [Fact]
        public async Task Dados_GravaClienteEUsaOCodigo()
        {
            AcessarEGravar();

            // 7 is the IdUsuario of the access, and the saved client is found under it as
            // consultant id.
            var cliente = await Services.GetRequiredService<ClienteService>().GetByCpfAsync(7, Cpf);
            Assert.NotNull(cliente);
            // Saved text is trimmed, upper-cased and stripped of accents, so " José da Conceição "
            // becomes JOSE DA CONCEICAO, while "01001-000" keeps only its digits.
            Assert.Equal(("JOSE DA CONCEICAO", "PRACA DA SE", "SE", "SAO PAULO", "SP", "01001000", Celular),
                (cliente.Nome, cliente.Endereco, cliente.Bairro, cliente.Cidade, cliente.Uf, cliente.Cep, cliente.Celular));
            var acesso = await Services.GetRequiredService<AcessoService>().GetByFilterAsync(Cpf, Codigo);
            // Saving the client sets the access to Ativo 0 and links it to the new client id.
            Assert.Equal((0, cliente.Id), (acesso!.Ativo, acesso.IdCliente));
        }

        /// <summary>
        /// The first row gives a repeated-digit spouse CPF; the second stores the same consultant
        /// and CPF first, so the API's POST returns 0.
        /// </summary>
        [Theory]
        [InlineData("111.111.111-11", false, "Ops! CPF do conjuge inválido!")]
        [InlineData("", true, "Ops! CPF de cliente já cadastrado!")]
        public async Task Dados_RecusaConjugeInvalidoECpfJaCadastrado(string _cpfConjuge, bool _jaCadastrado, string _mensagem)
        {
            if (_jaCadastrado)
            {
                await Services.GetRequiredService<ClienteService>().PostAsync(new ClienteDTO { IdConsultor = 7, CpfCnpj = Cpf });
            }
            var page = Acessar(Cpf, Celular);
            PreencherDados(page, _cpfConjuge);

            snackbar.WaitForAssertion(() => Assert.Contains(_mensagem, snackbar.Markup));
            // Either error keeps the data form open.
            Assert.Contains("Preencha seus dados", page.Markup);
        }

        [Fact]
        public void Fotos_MostraImagemERecusaArquivoAcimaDe3MB()
        {
            var page = AcessarEGravar();
            var imagem = new byte[] { 137, 80, 78, 71, 1, 2, 3 };
            page.FindComponents<InputFile>()[0].UploadFiles(InputFileContent.CreateFromBinary(imagem, "selfie.png", contentType: "image/png"));
            // The preview is a data URL built from the file's content type and its base64 bytes.
            page.WaitForAssertion(() => Assert.Contains("data:image/png;base64," + Convert.ToBase64String(imagem), page.FindAll("img").Select(i => i.GetAttribute("src"))));

            // 3,000,000 bytes is accepted and 3,100,000 below is refused, so the size limit lies
            // between them.
            page.FindComponents<InputFile>()[2].UploadFiles(InputFileContent.CreateFromBinary(new byte[3000000], "comprovante.png", contentType: "image/png"));
            page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("img[src^='data:image/png']").Count));

            page.FindComponents<InputFile>()[1].UploadFiles(InputFileContent.CreateFromBinary(new byte[3100000], "documento.png", contentType: "image/png"));
            snackbar.WaitForAssertion(() => Assert.Contains("Arquivo deve ter no máximo 3MB!", snackbar.Markup));
        }

        [Fact]
        public void Concluir_EnviaAsFotosETerminaTudoCerto()
        {
            var page = AcessarEGravar();
            var imagens = new[] { new byte[] { 1, 2, 3 }, new byte[] { 4, 5, 6, 7 }, new byte[] { 8, 9 } };
            for (var i = 0; i < 3; i++)
            {
                page.FindComponents<InputFile>()[i].UploadFiles(InputFileContent.CreateFromBinary(imagens[i], $"foto{i}.png", contentType: "image/png"));
            }
            page.WaitForAssertion(() => Assert.Equal(3, page.FindAll("img[src^='data:image/png']").Count));

            // Putting a plain file at the folder's path makes the API's CreateDirectory throw, so
            // the photo upload fails.
            Directory.Delete(fotosPath);
            File.WriteAllText(fotosPath, string.Empty);
            Clicar(page, "Concluir");
            snackbar.WaitForAssertion(() => Assert.Contains("Ops! Houve algum erro ao enviar as fotos!", snackbar.Markup));
            // After the failure every button must be enabled again so the user can retry.
            page.WaitForAssertion(() => Assert.Empty(page.FindAll("button[disabled]")));
            Assert.DoesNotContain("Cadastro realizado com sucesso!", snackbar.Markup);
            // With the file gone, CreateDirectory can make the folder again on the retry.
            File.Delete(fotosPath);

            Clicar(page, "Concluir");

            page.WaitForAssertion(() => Assert.Contains("Tudo certo por aqui", page.Markup));
            Assert.Contains("Cadastro realizado com sucesso!", snackbar.Markup);
            for (var i = 0; i < 3; i++)
            {
                // Each photo is saved as the CPF, a dash and its input position from 1 to 3, with
                // the exact uploaded bytes.
                Assert.Equal(imagens[i], File.ReadAllBytes(Path.Combine(fotosPath, $"{Cpf}-{i + 1}.png")));
            }
        }

        /// <summary>
        /// Posts an access for the fixed CPF, phone and code under user 7; .Result blocks because
        /// the helper is synchronous.
        /// </summary>
        private void CriarAcesso(int _sms = 1, int _ativo = 1, int? _idCliente = null)
        {
            var acesso = new AcessoDTO { Cpf = Cpf, Celular = Celular, Codigo = Codigo, Sms = _sms, Ativo = _ativo, IdCliente = _idCliente, IdUsuario = 7 };
            Assert.True(Services.GetRequiredService<AcessoService>().PostAsync(acesso).Result > 0);
        }

        /// <summary>
        /// Renders a new page and submits the first step without waiting for the outcome.
        /// </summary>
        private IRenderedComponent<WebCliente.Pages.Index> ConfirmarAcesso(string _cpf, string _celular, string _codigo)
        {
            var page = Render<WebCliente.Pages.Index>();
            Preencher(page, "CPF", _cpf);
            Preencher(page, "Celular", _celular);
            Preencher(page, "Codigo", _codigo);
            Clicar(page, "Confirmar");
            return page;
        }

        /// <summary>
        /// Creates a valid access first, then waits until the data form replaces the first step.
        /// </summary>
        private IRenderedComponent<WebCliente.Pages.Index> Acessar(string _cpf, string _celular)
        {
            CriarAcesso();
            var page = ConfirmarAcesso(_cpf, _celular, Codigo);
            page.WaitForAssertion(() => Assert.Contains("Preencha seus dados", page.Markup));
            return page;
        }

        private void PreencherDados(IRenderedComponent<WebCliente.Pages.Index> _page, string _cpfConjuge)
        {
            Preencher(_page, "CPF Cônjuge", _cpfConjuge);
            Preencher(_page, "Nome", " José da Conceição ");
            Preencher(_page, "Cep", "01001-000");
            Preencher(_page, "Endereço", "Praça da Sé");
            Preencher(_page, "Nº", "100");
            Preencher(_page, "Bairro", "Sé");
            Preencher(_page, "Cidade", "São Paulo");
            Preencher(_page, "UF", "sp");
            Clicar(_page, "Confirmar");
        }

        /// <summary>
        /// Submits the data with an empty spouse CPF and waits for the photo step.
        /// </summary>
        private IRenderedComponent<WebCliente.Pages.Index> AcessarEGravar()
        {
            var page = Acessar(Cpf, Celular);
            PreencherDados(page, string.Empty);
            page.WaitForAssertion(() => Assert.Contains("Foto Selfie", page.Markup));
            return page;
        }

        private static IElement Campo(IRenderedComponent<WebCliente.Pages.Index> _page, string _label)
        {
            // Single throws when no input or several inputs carry the label, so label texts must
            // stay unique on the page.
            return _page.FindAll(".mud-input-control").Single(c => c.QuerySelector("label")?.TextContent.TrimEnd('*') == _label).QuerySelector("input")!;
        }

        private static void Preencher(IRenderedComponent<WebCliente.Pages.Index> _page, string _label, string _valor)
        {
            Campo(_page, _label).Change(_valor);
        }

        private static void Clicar(IRenderedComponent<WebCliente.Pages.Index> _page, string _texto)
        {
            // Matches the whole button text exactly, so "Confirmar" and "Concluir" pick different
            // buttons.
            _page.FindAll("button").Single(b => b.TextContent == _texto).Click();
        }

        // Guarda o corpo de cada resposta que o app recebe da Finance API.
        private class Gravador : DelegatingHandler
        {
            private readonly List<string> respostas;

            public Gravador(List<string> _respostas)
            {
                respostas = _respostas;
            }

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage _request, CancellationToken _token)
            {
                var response = await base.SendAsync(_request, _token);
                var corpo = await response.Content.ReadAsStringAsync();
                // Locked because responses may complete on different threads.
                lock (respostas) { respostas.Add(corpo); }
                return response;
            }
        }

        /// <summary>
        /// Stops the API host before its photo folder is deleted.
        /// </summary>
        protected override void Dispose(bool _disposing)
        {
            financeApi.Dispose();
            Directory.Delete(fotosPath, true);
            base.Dispose(_disposing);
        }
    }
}
