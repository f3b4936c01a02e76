// Stand-in for the WelbeNix API server: every API call needs "Authorization: Bearer {token}" of a signed-in
// user whose token has not expired, except the actions marked [Anonymous]. Otherwise: 401.
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using WelbeNix.Api.Data;

namespace WelbeNix.Api.Infrastructure;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
public class AnonymousAttribute : Attribute
{
}

public class AuthenticationFilter(Store store) : IAsyncActionFilter
{
    public const string UtilisateurItemKey = "Utilisateur";

    public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
    {
        if (context.ActionDescriptor.EndpointMetadata.OfType<AnonymousAttribute>().Any())
        {
            await next();
            return;
        }

        var utilisateur = store.FindUtilisateurByToken(context.HttpContext.Request.Headers.Authorization.ToString());
        if (utilisateur == null)
        {
            context.Result = new ContentResult { StatusCode = StatusCodes.Status401Unauthorized, Content = "Votre session a expiré, veuillez vous reconnecter.", ContentType = "text/plain; charset=utf-8" };
            return;
        }

        context.HttpContext.Items[UtilisateurItemKey] = utilisateur;
        await next();
    }
}
