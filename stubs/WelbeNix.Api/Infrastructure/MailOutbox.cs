// Stand-in for the WelbeNix API server: mails are not sent but written as .html files into the outbox
// folder (and kept in memory for the tests).
using System.Net;

namespace WelbeNix.Api.Infrastructure;

public record OutboxMail(string To, string Cc, string Subject, string HtmlBody, string FilePath);

public class MailOutbox
{
    private readonly StandInOptions _options;

    public MailOutbox(StandInOptions options, IWebHostEnvironment environment)
    {
        _options = options;
        Folder = Path.GetFullPath(Path.Combine(environment.ContentRootPath, options.OutboxFolder));
        Directory.CreateDirectory(Folder);
    }

    public string Folder { get; }
    public List<OutboxMail> Mails { get; } = new();

    /// <summary>Link to a client page, e.g. Link("authentication/resetpassword/{token}/").</summary>
    public string Link(string relativePath) => _options.PublicUrl.TrimEnd('/') + "/" + relativePath.TrimStart('/');

    public OutboxMail Send(string to, string subject, string htmlBody, string cc = "")
    {
        var fileName = $"{DateTime.Now:yyyyMMdd-HHmmss-fff}-{string.Concat(to.Split(Path.GetInvalidFileNameChars()))}.html";
        var filePath = Path.Combine(Folder, fileName);
        File.WriteAllText(filePath,
            $"<html><head><meta charset=\"utf-8\"><title>{WebUtility.HtmlEncode(subject)}</title></head><body>\n" +
            $"<p><b>À :</b> {WebUtility.HtmlEncode(to)}<br><b>Cc :</b> {WebUtility.HtmlEncode(cc)}<br><b>Objet :</b> {WebUtility.HtmlEncode(subject)}</p>\n<hr>\n{htmlBody}\n</body></html>\n");
        var mail = new OutboxMail(to, cc, subject, htmlBody, filePath);
        Mails.Add(mail);
        return mail;
    }
}
