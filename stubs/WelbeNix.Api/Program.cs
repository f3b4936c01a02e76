// Stand-in for the WelbeNix API server (not the real server): it keeps its data in memory, answers the
// client's POST calls on the same origin, and hosts the Blazor client's files.
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.FileProviders;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();

var options = builder.Configuration.GetSection("StandIn").Get<StandInOptions>() ?? new StandInOptions();
builder.Services.AddSingleton(options);
builder.Services.AddSingleton<Store>();
builder.Services.AddSingleton<MailOutbox>();
builder.Services.AddSingleton<FileStore>();
builder.Services.AddControllers(o =>
{
    o.SuppressImplicitRequiredAttributeForNonNullableReferenceTypes = true;
    o.Filters.Add<AuthenticationFilter>();
}).ConfigureApiBehaviorOptions(o => o.SuppressModelStateInvalidFilter = true);

var app = builder.Build();

var fileStore = app.Services.GetRequiredService<FileStore>();
app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(fileStore.FilesFolder), RequestPath = "/files", ServeUnknownFileTypes = true });
app.UseBlazorFrameworkFiles();
// The pdf.js viewer's own files: its labels (locale/*.properties), character maps and standard fonts.
var contentTypes = new FileExtensionContentTypeProvider();
contentTypes.Mappings[".properties"] = "text/plain";
contentTypes.Mappings[".bcmap"] = contentTypes.Mappings[".pfb"] = "application/octet-stream";
app.UseStaticFiles(new StaticFileOptions { ContentTypeProvider = contentTypes });
// One API call at a time: the in-memory data needs no other locking.
app.UseMiddleware<SerializedRequestMiddleware>();
app.MapControllers();
app.MapFallbackToFile("index.html");

app.Run();

