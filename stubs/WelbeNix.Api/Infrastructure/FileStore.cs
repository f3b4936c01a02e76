// Stand-in for the WelbeNix API server: uploaded and exported files, kept in the data folder and served
// under /files/. An upload is first kept as a temporary file whose name is handed back to the client; the
// save of the edited item then moves it to its place.
namespace WelbeNix.Api.Infrastructure;

public class FileStore
{
    public FileStore(StandInOptions options, IWebHostEnvironment environment)
    {
        FilesFolder = Path.GetFullPath(Path.Combine(environment.ContentRootPath, options.DataFolder, "files"));
        Directory.CreateDirectory(Path.Combine(FilesFolder, "temp"));
    }

    /// <summary>Physical folder served under /files/.</summary>
    public string FilesFolder { get; }

    /// <summary>Keeps an uploaded file as a temporary file; returns the name to send back with the save.</summary>
    public async Task<string> SaveTemporaryAsync(IFormFile file)
    {
        var name = Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName).ToLowerInvariant();
        await using var stream = File.Create(Path.Combine(FilesFolder, "temp", name));
        await file.CopyToAsync(stream);
        return name;
    }

    public bool TemporaryExists(string? temporaryName) =>
        !string.IsNullOrWhiteSpace(temporaryName) && temporaryName == Path.GetFileName(temporaryName) && File.Exists(Path.Combine(FilesFolder, "temp", temporaryName));

    /// <summary>Moves a temporary file to {folder}/{fileName}; returns its path under /files/.</summary>
    public string Commit(string temporaryName, string folder, string fileName)
    {
        Directory.CreateDirectory(Path.Combine(FilesFolder, folder));
        File.Move(Path.Combine(FilesFolder, "temp", Path.GetFileName(temporaryName)), Path.Combine(FilesFolder, folder, fileName), true);
        return $"/files/{folder}/{fileName}";
    }

    /// <summary>Writes a new file under {folder}/{fileName} (a fresh sub-folder keeps the given name); returns its path under /files/.</summary>
    public string Write(string folder, string fileName, byte[] content)
    {
        var subFolder = Path.Combine(folder, Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(FilesFolder, subFolder));
        File.WriteAllBytes(Path.Combine(FilesFolder, subFolder, fileName), content);
        return "/files/" + subFolder.Replace('\\', '/') + "/" + Uri.EscapeDataString(fileName);
    }

    public void Delete(string? path)
    {
        if (string.IsNullOrWhiteSpace(path) || !path.StartsWith("/files/")) return;
        var physical = Path.GetFullPath(Path.Combine(FilesFolder, Uri.UnescapeDataString(path["/files/".Length..])));
        if (physical.StartsWith(FilesFolder) && File.Exists(physical)) File.Delete(physical);
    }
}
