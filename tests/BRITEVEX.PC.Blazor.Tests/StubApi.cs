using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;

namespace BRITEVEX.PC.Blazor.Tests;

/// <summary>
/// Sends the client's API calls to the API stand-in, started in process with fresh data for each
/// test, with a signed-in user's access token.
/// </summary>
public abstract class StubApiTestContext : ClientTestContext
{
    private readonly WebApplicationFactory<Program> _api = new();

    protected StubApiTestContext()
    {
        Services.AddSingleton<IAccessTokenProvider>(new SignedInTokenProvider());
        Services.AddTransient<AuthorizationMessageHandler>();
        // Pages and panels load over HTTP after their first render; give a busy machine time.
        DefaultWaitTimeout = TimeSpan.FromSeconds(10);
        Services.ConfigureAll<HttpClientFactoryOptions>(options =>
            options.HttpMessageHandlerBuilderActions.Add(handlers => handlers.PrimaryHandler = _api.Server.CreateHandler()));
    }

    protected T Get<T>() where T : notnull => Services.GetRequiredService<T>();

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        _api.Dispose();
    }

    private sealed class SignedInTokenProvider : IAccessTokenProvider
    {
        private static readonly AccessTokenResult Token = new(AccessTokenResultStatus.Success,
            new AccessToken { Value = "token", Expires = DateTimeOffset.MaxValue }, null, null);

        public ValueTask<AccessTokenResult> RequestAccessToken() => ValueTask.FromResult(Token);

        public ValueTask<AccessTokenResult> RequestAccessToken(AccessTokenRequestOptions options) => ValueTask.FromResult(Token);
    }
}
