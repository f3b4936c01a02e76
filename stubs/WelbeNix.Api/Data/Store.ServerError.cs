// Stand-in for the WelbeNix API server: errors reported by the client (ServerError/AddWebError).
using GaldeZa.Models;

namespace WelbeNix.Api.Data;

public partial class Store
{
    private int _lastServerErrorId;

    public List<ServerError> ServerErrors { get; } = new();

    public ServerError AddServerError(string nom, List<GenericStringItem> details)
    {
        var serverError = new ServerError { ServerErrorId = ++_lastServerErrorId, ServerErrorDate = DateTime.Now, ServerErrorNom = nom, Details = details };
        ServerErrors.Add(serverError);
        return serverError;
    }
}

/// <summary>One error: number, date, subject and its details (key = Id, value = Text).</summary>
public class ServerError
{
    public int ServerErrorId { get; set; }
    public DateTime ServerErrorDate { get; set; }
    public string ServerErrorNom { get; set; } = string.Empty;
    public List<GenericStringItem> Details { get; set; } = new();
}
