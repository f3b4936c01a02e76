// Stand-in for the WelbeNix API server: API calls run one at a time, so the in-memory store needs no locks.
namespace WelbeNix.Api.Infrastructure;

public class SerializedRequestMiddleware(RequestDelegate next)
{
    private static readonly SemaphoreSlim Gate = new(1, 1);

    public async Task InvokeAsync(HttpContext context)
    {
        await Gate.WaitAsync();
        try { await next(context); }
        finally { Gate.Release(); }
    }
}
