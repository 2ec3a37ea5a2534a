/*
 * Runs a client sign-up page in four stages, each unlocked by a flag. ConfirmAcesso checks a CPF,
 * phone and access code against a record from acessoService. It then copies the consultant and
 * identity into NewEditEntity. ConfirmDados normalises and saves that client, then links the
 * access record to the new client id. ConfirmFotos uses that id to upload up to three images,
 * which fileUploadFoto1 to fileUploadFoto3 read beforehand into data-URL strings. isRequest and
 * the per-step confirm flags keep a step from starting while it or another request is still
 * running.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using System.Net.Http.Json;
using WebCliente.Services;
using Finance.Utils;
using Finance.Domain.DTO;
using System;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using WebCliente;

namespace WebCliente.Pages;

public partial class Index
{
    [Inject] private NavigationManager? navigationManager { get; set; }
    /// <summary>
    /// The nullable services are dereferenced with ! in every handler, so each must be injected
    /// before any handler runs.
    /// </summary>
    [Inject] ISnackbar? snackbarService { get; set; }
    [Inject] AcessoService? acessoService { get; set; }
    [Inject] ClienteService? clienteService { get; set; }
    [Inject] private HttpClient Http { get; set; }
    /// <summary>
    /// form is validated by ConfirmAcesso and form2 by ConfirmDados; each handler then reads
    /// isFormValid to decide whether to go on.
    /// </summary>
    MudForm form = default!;
    MudForm form2 = default!;
    private string[] formErrors { get; set; } = Array.Empty<string>();
    /// <summary>
    /// onBuscaCepClick sets this to an empty string while a lookup runs and restores the search
    /// icon afterwards, including on the empty-CEP exit.
    /// </summary>
    private string IconSeekBuscaCep = Icons.Material.Filled.Search;
    /// <summary>
    /// Each holds "data:&lt;content type&gt;;base64,&lt;payload&gt;"; ConfirmFotos splits on the
    /// comma and sends only the payload part.
    /// </summary>
    private string newFileSelfie { get; set; } = string.Empty;
    private string newFileDocumento { get; set; } = string.Empty;
    private string newFileComprovante { get; set; } = string.Empty;

    public class WeatherForecast
    {
        public DateTime Date { get; set; }
        public int TemperatureC { get; set; }
        public string? Summary { get; set; }
        /// <summary>
        /// The Celsius value is divided by 0.5556 and truncated by the int cast before 32 is added,
        /// e.g. 20 gives 35.99…, truncated to 35, so 67.
        /// </summary>
        public int TemperatureF => 32 + (int)(TemperatureC / 0.5556);
    }
    /// <summary>
    /// Only ever set to false in this code; each Confirm handler reads it right after awaiting its
    /// form's Validate.
    /// </summary>
    private bool isFormValid { get; set; }
    private bool isSeek { get; set; }
    /// <summary>
    /// Step flags are set in order by ConfirmAcesso, ConfirmDados and ConfirmFotos; isConluido is
    /// set last, two seconds after a successful upload.
    /// </summary>
    private bool isCodigoAcesso { get; set; }
    private bool isCliente { get; set; }
    private bool isFoto { get; set; }
    private bool isConluido { get; set; }
    /// <summary>
    /// Re-entry guards: each is set at the start of its handler and cleared on every failure exit,
    /// but left true on success, so a finished step cannot run twice.
    /// </summary>
    private bool isAcessoConfirm { get; set; }
    private bool isClienteConfirm { get; set; }
    private bool isFotosConfirm { get; set; }
    private string? acessoCpf { get; set; }
    private string? acessoCodigo { get; set; }
    private string? acessoCelular { get; set; }
    private int IdConsultor { get; set; }
    private AcessoDTO AcessoEntity { get; set; }
    private ClienteDTO NewEditEntity { get; set; }
    /// <summary>
    /// True while any Confirm handler is working; ConfirmFotos refuses to start while it is set.
    /// </summary>
    private bool isRequest { get; set; }

    private MudTextField<string> myMudTextNumero = default!;
    /// <summary>
    /// Set true only after a file has been read completely into its data-URL string, so
    /// ConfirmFotos skips a slot whose read failed or is unfinished.
    /// </summary>
    private bool sendFileSelfie { get; set; }
    private bool sendFileDocumento { get; set; }
    private bool sendFileComprovante { get; set; }

    protected override void OnInitialized()
    {
        isCodigoAcesso = false;
        isCliente = false;
        isFoto = false;
        isConluido = false;

        // IdConsultor is still 0 at this point, so IdUsuario starts at 0 until ConfirmAcesso
        // overwrites it from the access record.
        if (NewEditEntity == null)
        {
            NewEditEntity = new ClienteDTO
            {
                Id = 0,
                IdUsuario = IdConsultor,
                Ativo = 2,
                Data = DateTime.Today.Date
            };
        }
        StateHasChanged();
    }

    protected override async Task OnInitializedAsync()
    {
    }

    /// <summary>
    /// Runs checks in sequence and stops at the first failure, which resets the guard flags and
    /// shows a message. The order is: form validation, then the local CPF, phone and code checks,
    /// then the stored access record.
    /// </summary>
    async void ConfirmAcesso()
    {
        if (isAcessoConfirm) { return; }

        isAcessoConfirm = true;
        isRequest = true;
        StateHasChanged();

        await form.Validate();

        if (!isFormValid)
        {
            isAcessoConfirm = false;
            isRequest = false;
            StateHasChanged();
            return;
        }


        // Null or empty inputs become empty strings so the checks below treat them the same way;
        // only non-empty CPF and phone values go through CleanUp.OnlyNumber.
        var docAcessoCPF = string.IsNullOrEmpty(acessoCpf) ? string.Empty : CleanUp.OnlyNumber(acessoCpf);
        var docAcessoCelular = string.IsNullOrEmpty(acessoCelular) ? string.Empty : CleanUp.OnlyNumber(acessoCelular);
        var codigoAcesso = string.IsNullOrEmpty(acessoCodigo) ? string.Empty : acessoCodigo;

        if (string.IsNullOrEmpty(docAcessoCPF) || !Validations.ValidateCPF(docAcessoCPF))
        {
            snackbarService!.Add("Ops! CPF inválido!", Severity.Error);
            isAcessoConfirm = false;
            isFormValid = false;
            isRequest = false;
            StateHasChanged();
            return;
        }

        if (string.IsNullOrEmpty(docAcessoCelular))
        {
            snackbarService!.Add("Ops! Celular inválido!", Severity.Error);
            isAcessoConfirm = false;
            isFormValid = false;
            isRequest = false;
            StateHasChanged();
            return;
        }

        // The code is trimmed only for this emptiness test; the untrimmed value is what
        // GetByFilterAsync receives.
        if (string.IsNullOrEmpty(codigoAcesso.Trim()))
        {
            snackbarService!.Add("Ops! Codigo inválido!", Severity.Error);
            isAcessoConfirm = false;
            isFormValid = false;
            isRequest = false;
            StateHasChanged();
            return;
        }

        // The record is looked up by CPF and code together. It must then match the phone, have
        // nonzero Sms and Ativo, and have no IdCliente above 0. Each failure gives the same
        // message with its own error number, 001 to 005.
        AcessoEntity = await acessoService!.GetByFilterAsync(docAcessoCPF, codigoAcesso);
        if (AcessoEntity == null)
        {
            snackbarService!.Add("AVISO: Codigo de acesso inválido [Erro: 001]!", Severity.Error);
            isAcessoConfirm = false;
            isFormValid = false;
            isRequest = false;
            StateHasChanged();
            return;
        }

        // The comparison uses the phone after OnlyNumber, so the stored Celular must be in the
        // same form to match.
        if (AcessoEntity.Celular != docAcessoCelular)
        {
            snackbarService!.Add("AVISO: Codigo de acesso inválido [Erro: 002]!", Severity.Error);
            isAcessoConfirm = false;
            isFormValid = false;
            isRequest = false;
            StateHasChanged();
            return;
        }

        if (AcessoEntity.Sms == 0)
        {
            snackbarService!.Add("AVISO: Codigo de acesso inválido [Erro: 003]!", Severity.Error);
            isAcessoConfirm = false;
            isFormValid = false;
            isRequest = false;
            StateHasChanged();
            return;
        }

        if (AcessoEntity.Ativo == 0)
        {
            snackbarService!.Add("AVISO: Codigo de acesso inválido [Erro: 004]!", Severity.Error);
            isAcessoConfirm = false;
            isFormValid = false;
            isRequest = false;
            StateHasChanged();
            return;
        }

        // ConfirmDados sets IdCliente once it creates a client, so a code passes this check only
        // until it has been used for one registration.
        if (AcessoEntity.IdCliente > 0)
        {
            snackbarService!.Add("AVISO: Codigo de acesso inválido [Erro: 005]!", Severity.Error);
            isAcessoConfirm = false;
            isFormValid = false;
            isRequest = false;
            StateHasChanged();
            return;
        }

        IdConsultor = AcessoEntity.IdUsuario;
        NewEditEntity.IdUsuario = IdConsultor;
        NewEditEntity.IdConsultor = IdConsultor;
        NewEditEntity.CpfCnpj = docAcessoCPF;
        NewEditEntity.Celular = docAcessoCelular;

        // isAcessoConfirm stays true after this success path, so a second click does nothing once
        // the step has advanced.
        await Task.Delay(2000);
        isRequest = false;
        isCodigoAcesso = true;
        StateHasChanged();
    }

    async void ConfirmDados()
    {
        if (isClienteConfirm) { return; }

        isClienteConfirm = true;
        isRequest = true;
        StateHasChanged();

        await form2.Validate();

        if (!isFormValid)
        {
            isClienteConfirm = false;
            isRequest = false;
            StateHasChanged();
            return;
        }

        // These five fields must be non-null here, because Trim is called on each directly.
        NewEditEntity.Nome = CleanUp.RemoverAcentos(NewEditEntity.Nome.Trim().ToUpper());
        NewEditEntity.Endereco = CleanUp.RemoverAcentos(NewEditEntity.Endereco.Trim().ToUpper());
        NewEditEntity.Bairro = CleanUp.RemoverAcentos(NewEditEntity.Bairro.Trim().ToUpper());
        NewEditEntity.Cidade = CleanUp.RemoverAcentos(NewEditEntity.Cidade.Trim().ToUpper());
        NewEditEntity.Uf = CleanUp.RemoverAcentos(NewEditEntity.Uf.Trim().ToUpper());

        // Null values are kept as null; only non-null values are passed through OnlyNumber.
        NewEditEntity.Cep = NewEditEntity.Cep == null ? NewEditEntity.Cep : CleanUp.OnlyNumber(NewEditEntity.Cep);
        NewEditEntity.CpfCnpj = NewEditEntity.CpfCnpj == null ? NewEditEntity.CpfCnpj : CleanUp.OnlyNumber(NewEditEntity.CpfCnpj);
        NewEditEntity.CpfConjuge = NewEditEntity.CpfConjuge == null ? NewEditEntity.CpfConjuge : CleanUp.OnlyNumber(NewEditEntity.CpfConjuge);
        // Telefone is derived from Celular before Celular itself is cleaned, so both end up with
        // the same value.
        NewEditEntity.Telefone = NewEditEntity.Celular == null ? NewEditEntity.Celular : CleanUp.OnlyNumber(NewEditEntity.Celular);
        NewEditEntity.Celular = NewEditEntity.Celular == null ? NewEditEntity.Celular : CleanUp.OnlyNumber(NewEditEntity.Celular);

        var docCPFConjuge = string.IsNullOrEmpty(NewEditEntity.CpfConjuge) ? string.Empty : CleanUp.OnlyNumber(NewEditEntity.CpfConjuge);

        // The spouse CPF is optional: an empty value skips validation, and only a non-empty,
        // failing value stops the save.
        if (!string.IsNullOrEmpty(docCPFConjuge) && !Validations.ValidateCPF(docCPFConjuge))
        {
            snackbarService!.Add("Ops! CPF do conjuge inválido!", Severity.Error);
            isClienteConfirm = false;
            isFormValid = false;
            isRequest = false;
            StateHasChanged();
            return;
        }

        // A spouse CPF already on file for this consultant only produces a warning; the save
        // continues.
        var cpfTemp = await clienteService!.GetByCpfAsync(IdConsultor, docCPFConjuge);
        if (cpfTemp != null)
        {
            snackbarService!.Add("AVISO: CPF do cônjuge cadastrado no sistema!", Severity.Warning);
        }

        // The client's own CPF/CNPJ already on file for this consultant blocks the save.
        cpfTemp = await clienteService!.GetByCpfAsync(IdConsultor, NewEditEntity.CpfCnpj);
        if (cpfTemp != null)
        {
            snackbarService!.Add("Ops! CPF de cliente já cadastrado!", Severity.Error);
            isClienteConfirm = false;
            isFormValid = false;
            isRequest = false;
            StateHasChanged();
            return;
        }

        // File names are the CpfCnpj value followed by -1.png, -2.png and -3.png. These match slot
        // numbers 1 to 3, which ConfirmFotos passes to PostFotoAsync.
        var nameFilesFotos = CleanUp.OnlyNumber(NewEditEntity.CpfCnpj);
        NewEditEntity.Foto1 = nameFilesFotos + "-1.png";
        NewEditEntity.Foto2 = nameFilesFotos + "-2.png";
        NewEditEntity.Foto3 = nameFilesFotos + "-3.png";

        // The result is treated as the new client's id; zero or below is treated as a failed
        // insert.
        var result = await clienteService!.PostAsync(NewEditEntity);

        if (result <= 0)
        {
            snackbarService!.Add("AVISO: Dados do cliente duplicado [Erro: 001]!", Severity.Error);
            isClienteConfirm = false;
            isFormValid = false;
            isRequest = false;
            StateHasChanged();
            return;
        }

        // Setting Ativo to 0 and IdCliente to the new id makes ConfirmAcesso reject this code
        // afterwards (errors 004 and 005). ConfirmFotos also reads IdCliente from this record.
        AcessoEntity.Ativo = 0;
        AcessoEntity.IdCliente = result;
        AcessoEntity.DataAtualizacao = DateTime.Now;
        await acessoService!.PutAsync(AcessoEntity);

        await Task.Delay(2000);
        isRequest = false;
        isCliente = true;
        StateHasChanged();
    }

    /// <summary>
    /// Requires ConfirmDados to have succeeded, since it reads AcessoEntity.IdCliente and
    /// IdUsuario.
    /// </summary>
    async void ConfirmFotos()
    {
        if (isFotosConfirm) { return; }

        // This check runs before isFotosConfirm is set, so a rejected click leaves the step open
        // for a later retry.
        if (isRequest)
        {
            snackbarService!.Add("Ops! Upload em andamento...Aguarde!", Severity.Error);
            return;
        }

        isFotosConfirm = true;
        isRequest = true;
        StateHasChanged();

        if (AcessoEntity.IdCliente <= 0)
        {
            snackbarService!.Add("AVISO: Codigo de cliente inválido [Erro: 001]!", Severity.Error);
            isFotosConfirm = false;
            isRequest = false;
            StateHasChanged();
            return;
        }

        if (AcessoEntity.IdUsuario <= 0)
        {
            snackbarService!.Add("AVISO: Codigo de consultor inválido [Erro: 002]!", Severity.Error);
            isFotosConfirm = false;
            isRequest = false;
            StateHasChanged();
            return;
        }

        await InvokeAsync(StateHasChanged);

        // A single flag shared by the three upload tasks; any failed PostFotoAsync sets it, and
        // one combined error is shown after all of them finish.
        var falhaFotos = false;
        // The three uploads run in parallel. Each runs only if its send flag is set and its string
        // is non-empty. base64[1] is the text after the first comma of the data URL, and the
        // number argument (1, 2 or 3) selects the slot.
        var taskFoto1 = Task.Run(async () =>
        {
            if (sendFileSelfie && !string.IsNullOrEmpty(newFileSelfie))
            {
                var base64 = newFileSelfie.Split(",");
                if (!await clienteService!.PostFotoAsync(AcessoEntity.IdUsuario, AcessoEntity.IdCliente.Value, 1, base64[1]))
                {
                    falhaFotos = true;
                }
                Console.WriteLine($"[sendFileSelfie] {sendFileSelfie}");
            }
        });

        var taskFoto2 = Task.Run(async () =>
        {
            if (sendFileDocumento && !string.IsNullOrEmpty(newFileDocumento))
            {
                var base64 = newFileDocumento.Split(",");
                if (!await clienteService!.PostFotoAsync(AcessoEntity.IdUsuario, AcessoEntity.IdCliente.Value, 2, base64[1]))
                {
                    falhaFotos = true;
                }
                Console.WriteLine("[newFileDocumento] " + newFileDocumento);
            }
        });

        var taskFoto3 = Task.Run(async () =>
        {
            if (sendFileComprovante && !string.IsNullOrEmpty(newFileComprovante))
            {
                var base64 = newFileComprovante.Split(",");
                if (!await clienteService!.PostFotoAsync(AcessoEntity.IdUsuario, AcessoEntity.IdCliente.Value, 3, base64[1]))
                {
                    falhaFotos = true;
                }
                Console.WriteLine("[newFileComprovante] " + newFileComprovante);
            }
        });

        await Task.WhenAll(taskFoto1, taskFoto2, taskFoto3);

        // On failure the guard flags are reset so the user can retry; the client and the updated
        // access record created earlier stay as they are.
        if (falhaFotos)
        {
            snackbarService!.Add("Ops! Houve algum erro ao enviar as fotos!", Severity.Error);
            isFotosConfirm = false;
            isRequest = false;
            StateHasChanged();
            return;
        }

        isFoto = true;
        isRequest = false;
        snackbarService!.Add("Cadastro realizado com sucesso!", Severity.Success);

        await Task.Delay(2000);
        isConluido = true;
        StateHasChanged();
    }

    /// <summary>
    /// Fills the address fields from the lookup result's logradouro, bairro, localidade and uf,
    /// then moves focus to the number field.
    /// </summary>
    async void onBuscaCepClick()
    {
        isSeek = true;
        IconSeekBuscaCep = string.Empty;

        var cep = !string.IsNullOrEmpty(NewEditEntity.Cep) ? NewEditEntity.Cep.Trim() : string.Empty;
        if (string.IsNullOrEmpty(cep))
        {
            isSeek = false;
            IconSeekBuscaCep = Icons.Material.Filled.Search;
            snackbarService!.Add("Ops! Cep inválido!", Severity.Error);
            StateHasChanged();
            return;
        }

        var endereco = await clienteService!.GetByCep(cep);
        NewEditEntity.Endereco = endereco.logradouro;
        NewEditEntity.Bairro = endereco.bairro;
        NewEditEntity.Cidade = endereco.localidade;
        NewEditEntity.Uf = endereco.uf;

        isSeek = false;
        IconSeekBuscaCep = Icons.Material.Filled.Search;

        await myMudTextNumero!.FocusAsync();
        StateHasChanged();
    }

    /// <summary>
    /// Only acts on a client not yet saved (Id 0). It validates the document and warns if it is
    /// already registered, but does not block any step itself.
    /// </summary>
    async void OnBuscaCpfClick()
    {
        if (NewEditEntity.Id > 0)
        {
            return;
        }

        var docCPF = CleanUp.OnlyNumber(NewEditEntity.CpfCnpj);

        // The digit count picks the check: for example, an 11-digit value goes to ValidateCPF, and
        // a 14-digit value goes to ValidateCNPJ.
        if (docCPF.Length < 14)
        {
            if (!Validations.ValidateCPF(docCPF))
            {
                snackbarService!.Add("Ops! CPF inválido!", Severity.Error);
                isClienteConfirm = false;
                isFormValid = false;
                StateHasChanged();
                return;
            }
        }
        else
        {
            if (!Validations.ValidateCNPJ(docCPF))
            {
                snackbarService!.Add("Ops! CNPJ inválido!", Severity.Error);
                isClienteConfirm = false;
                isFormValid = false;
                StateHasChanged();
                return;
            }
        }

        var cpfTemp = await clienteService!.GetByCpfAsync(IdConsultor, docCPF);
        if (cpfTemp != null)
        {
            snackbarService!.Add("Ops! CPF/CNPJ já cadastrado!", Severity.Error);
            isClienteConfirm = false;
            isFormValid = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Reads the chosen file on a background task so the handler returns at once. Files over the
    /// limit are rejected. Otherwise the whole file is loaded into a buffer and stored as a data
    /// URL in newFileSelfie, which ConfirmFotos sends as slot 1.
    /// </summary>
    void fileUploadFoto1(InputFileChangeEventArgs _files)
    {

        Task.Run(async () =>
        {
            if (_files.File == null) { return; }
            System.Console.WriteLine("fileUploadFoto1: " + _files.File.Name);

            var file = _files.File;
            // The limit is in bytes and is also passed to OpenReadStream, so the read itself fails
            // above it.
            var maxFileSize = 3072000;
            if (file.Size > maxFileSize)
            {
                newFileSelfie = string.Empty;
                snackbarService!.Add("Arquivo deve ter no máximo 3MB!", Severity.Error);
                StateHasChanged();
                return;
            }

            try
            {
                // Cleared before reading so ConfirmFotos does not send a stale or half-built value
                // if this read fails.
                sendFileSelfie = false;

                using var stream = file.OpenReadStream(maxAllowedSize: maxFileSize);
                byte[] newBuffer = new byte[stream.Length];
                await stream.ReadExactlyAsync(newBuffer);
                newFileSelfie = "data:" + file.ContentType + ";base64," + Convert.ToBase64String(newBuffer);
                sendFileSelfie = true;

                await InvokeAsync(StateHasChanged);
            }
            catch (System.Exception e)
            {
                // A read error clears both the data string and its send flag, so this slot is
                // skipped until a new file is read.
                System.Console.WriteLine("Erro Foto Selfie: " + (e.InnerException?.Message ?? e.Message));
                sendFileSelfie = false;
                newFileSelfie = string.Empty;
                snackbarService!.Add("Ops! Houve algum erro ao ler foto de Selfie! " + (e.InnerException?.Message ?? e.Message), Severity.Error);
            }
        });
    }

    /// <summary>
    /// Same flow as fileUploadFoto1, for newFileDocumento and sendFileDocumento, which ConfirmFotos
    /// sends as slot 2.
    /// </summary>
    void fileUploadFoto2(InputFileChangeEventArgs _files)
    {
        Task.Run(async () =>
        {
            if (_files.File == null) { return; }
            System.Console.WriteLine("fileUploadFoto2: " + _files.File.Name);

            var file = _files.File;
            var maxFileSize = 3072000;
            if (file.Size > maxFileSize)
            {
                snackbarService!.Add("Arquivo deve ter no máximo 3MB!", Severity.Error);
                newFileDocumento = string.Empty;
                StateHasChanged();
                return;
            }

            try
            {
                sendFileDocumento = false;

                using var stream = file.OpenReadStream(maxAllowedSize: maxFileSize);
                byte[] newBuffer = new byte[stream.Length];
                await stream.ReadExactlyAsync(newBuffer);
                newFileDocumento = "data:" + file.ContentType + ";base64," + Convert.ToBase64String(newBuffer);
                sendFileDocumento = true;

                await InvokeAsync(StateHasChanged);
            }
            catch (System.Exception e)
            {
                sendFileDocumento = false;
                System.Console.WriteLine("Erro Foto documento: " + (e.InnerException?.Message ?? e.Message));
                newFileDocumento = string.Empty;
                snackbarService!.Add("Ops! Houve algum erro ao ler foto do Documento! " + (e.InnerException?.Message ?? e.Message), Severity.Error);
            }
        });
    }

    /// <summary>
    /// Same flow as fileUploadFoto1, for newFileComprovante and sendFileComprovante, which
    /// ConfirmFotos sends as slot 3.
    /// </summary>
    void fileUploadFoto3(InputFileChangeEventArgs _files)
    {
        Task.Run(async () =>
        {
            if (_files.File == null) { return; }
            System.Console.WriteLine("fileUploadFoto3: " + _files.File.Name);

            var file = _files.File;
            var maxFileSize = 3072000;
            if (file.Size > maxFileSize)
            {
                snackbarService!.Add("Arquivo deve ter no máximo 3MB!", Severity.Error);
                newFileComprovante = string.Empty;
                StateHasChanged();
                return;
            }

            try
            {
                sendFileComprovante = false;

                using var stream = file.OpenReadStream(maxAllowedSize: maxFileSize);
                byte[] newBuffer = new byte[stream.Length];
                await stream.ReadExactlyAsync(newBuffer);
                newFileComprovante = "data:" + file.ContentType + ";base64," + Convert.ToBase64String(newBuffer);
                sendFileComprovante = true;

                await InvokeAsync(StateHasChanged);
            }
            catch (System.Exception e)
            {
                sendFileComprovante = false;
                System.Console.WriteLine("Erro Foto comprovante: " + (e.InnerException?.Message ?? e.Message));
                newFileComprovante = string.Empty;
                snackbarService!.Add("Ops! Houve algum erro ao ler foto do Comprovante! " + (e.InnerException?.Message ?? e.Message), Severity.Error);
            }
        });
    }
}
