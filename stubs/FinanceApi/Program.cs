// Stand-in da Finance API e do serviço de CEP, que não se tem nesta máquina: serve só as rotas que
// AcessoService e ClienteService chamam, guarda acessos e clientes em memória, grava as fotos na pasta da
// configuração "FotosPath" e responde pelos CEPs do arquivo ceps.json.
using System.Text.Json;
using Finance.Domain.DTO;

// Acesso and cliente lists are locked on each use; new ids are the list count plus one, POST
// /Cliente returns 0 when the consultant already has that CPF, and a photo is written only under
// the file name held in the stored client's matching Foto field.
var builder = WebApplication.CreateBuilder(args);
builder.Services.AddCors();
var app = builder.Build();
app.UseCors(_policy => _policy.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod());

var acessos = new List<AcessoDTO>();
var clientes = new List<ClienteDTO>();
var fotosPath = Path.Combine(app.Environment.ContentRootPath, app.Configuration["FotosPath"] ?? "fotos");
var ceps = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(Path.Combine(app.Environment.ContentRootPath, "ceps.json")))!;

app.MapGet("/Acesso", (string? cpf, string? codigo) =>
{
    lock (acessos) { return acessos.Where(a => a.Cpf == cpf && a.Codigo == codigo).ToList(); }
});

app.MapPost("/Acesso", (AcessoDTO _acesso) =>
{
    lock (acessos)
    {
        _acesso.Id = (uint)acessos.Count + 1;
        acessos.Add(_acesso);
        return _acesso.Id;
    }
});

app.MapPut("/Acesso", (AcessoDTO _acesso) =>
{
    lock (acessos)
    {
        var index = acessos.FindIndex(a => a.Id == _acesso.Id);
        if (index < 0) { return Results.NotFound(); }
        acessos[index] = _acesso;
        return Results.Ok(_acesso.Id);
    }
});

app.MapMethods("/Cliente/ConsultaCpf", new[] { "PATCH" }, (int idConsultor, string? cpf) =>
{
    lock (clientes)
    {
        var cliente = clientes.FirstOrDefault(c => c.IdConsultor == idConsultor && c.CpfCnpj == cpf);
        return cliente == null ? Results.NotFound() : Results.Ok(cliente);
    }
});

app.MapPost("/Cliente", (ClienteDTO _cliente) =>
{
    lock (clientes)
    {
        if (clientes.Any(c => c.IdConsultor == _cliente.IdConsultor && c.CpfCnpj == _cliente.CpfCnpj)) { return 0; }
        _cliente.Id = clientes.Count + 1;
        clientes.Add(_cliente);
        return _cliente.Id;
    }
});

app.MapPut("/Cliente", (ClienteDTO _cliente) =>
{
    lock (clientes)
    {
        var index = clientes.FindIndex(c => c.Id == _cliente.Id);
        if (index < 0) { return Results.NotFound(); }
        clientes[index] = _cliente;
        return Results.Ok(_cliente.Id);
    }
});

app.MapPost("/Cliente/SalvarFoto", async (SalvarFoto _foto) =>
{
    ClienteDTO? cliente;
    lock (clientes) { cliente = clientes.FirstOrDefault(c => c.Id == _foto.Id); }
    var nomeArquivo = _foto.FotoCampo switch { 1 => cliente?.Foto1, 2 => cliente?.Foto2, 3 => cliente?.Foto3, _ => null };
    if (string.IsNullOrEmpty(nomeArquivo)) { return false; }
    Directory.CreateDirectory(fotosPath);
    await File.WriteAllBytesAsync(Path.Combine(fotosPath, nomeArquivo), Convert.FromBase64String(_foto.FotoBase64));
    return true;
});

app.MapGet("/ws/{cep}/json/", (string cep) => ceps.TryGetValue(cep, out var endereco) ? Results.Json(endereco) : Results.NotFound());

app.Run();

record SalvarFoto(int Id, int IdUsuario, int FotoCampo, string FotoBase64);
