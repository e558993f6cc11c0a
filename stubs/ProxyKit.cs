// Stand-in for ProxyKit (the HTTP proxy middleware the start uses for /api paths that no
// controller has): AddProxy, RunProxy, ForwardTo and Send, over HttpClient.
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace ProxyKit
{
    public static class ProxyExtensions
    {
        public static IServiceCollection AddProxy(this IServiceCollection services)
        {
            services.AddHttpClient("ProxyKit");
            return services;
        }

        /// <summary>Sends every request to the handler and copies the upstream answer back.</summary>
        public static void RunProxy(this IApplicationBuilder app, Func<HttpContext, Task<HttpResponseMessage>> handleProxyRequest)
        {
            app.Run(async context =>
            {
                using (var response = await handleProxyRequest(context))
                {
                    context.Response.StatusCode = (int)response.StatusCode;
                    foreach (var header in response.Headers.Concat(response.Content.Headers))
                    {
                        context.Response.Headers[header.Key] = header.Value.ToArray();
                    }
                    context.Response.Headers.Remove("transfer-encoding");
                    await response.Content.CopyToAsync(context.Response.Body);
                }
            });
        }

        /// <summary>Builds the upstream request: same method, headers, body, path and query, on another host.</summary>
        public static ForwardContext ForwardTo(this HttpContext context, string upstreamHost)
        {
            var request = context.Request;
            var uri = new Uri(upstreamHost.TrimEnd('/') + request.PathBase + request.Path + request.QueryString);
            var message = new HttpRequestMessage(new HttpMethod(request.Method), uri);
            if (request.ContentLength > 0 || request.Headers.ContainsKey("Transfer-Encoding"))
            {
                message.Content = new StreamContent(request.Body);
            }
            foreach (var header in request.Headers)
            {
                if (string.Equals(header.Key, "Host", StringComparison.OrdinalIgnoreCase)) continue;
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value.ToArray()))
                {
                    message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value.ToArray());
                }
            }
            var client = context.RequestServices.GetRequiredService<IHttpClientFactory>().CreateClient("ProxyKit");
            return new ForwardContext(client, message);
        }
    }

    public class ForwardContext
    {
        private readonly HttpClient client;

        public ForwardContext(HttpClient client, HttpRequestMessage upstreamRequest)
        {
            this.client = client;
            UpstreamRequest = upstreamRequest;
        }

        public HttpRequestMessage UpstreamRequest { get; }

        public Task<HttpResponseMessage> Send()
        {
            // An upstream that cannot be reached makes this task fail with HttpClient's exception.
            // ProxyKit's Send turns such failures into an error response instead.
            return client.SendAsync(UpstreamRequest, HttpCompletionOption.ResponseHeadersRead);
        }
    }
}
