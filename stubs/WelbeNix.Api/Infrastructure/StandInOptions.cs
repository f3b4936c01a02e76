// Stand-in for the WelbeNix API server: its settings (section "StandIn" of appsettings.json).
namespace WelbeNix.Api.Infrastructure;

public class StandInOptions
{
    /// <summary>Address put in front of the links written in mails.</summary>
    public string PublicUrl { get; set; } = "http://127.0.0.1:5080";
    public string OutboxFolder { get; set; } = "outbox";
    public string DataFolder { get; set; } = "data";
    public int TokenRefreshTimeOutMinutes { get; set; } = 60;
    public int TokenAbsolutTimeOutMinutes { get; set; } = 600;
    public string AdministrateurMail { get; set; } = string.Empty;
    public string AdministrateurPassword { get; set; } = string.Empty;
    public string AdministrateurNom { get; set; } = string.Empty;
    public string AdministrateurPrenom { get; set; } = string.Empty;
}
