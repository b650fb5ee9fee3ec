// Stands in for the company's web service PCL.svc: hosts it on a loopback address, in this process.
// The device host and the tests start it with ErpService.Start(dataDir) and point the app at BaseUrl.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace ErpServer
{
    public sealed class ErpService : IDisposable
    {
        private WebApplication _app;
        private readonly Api _api;
        private int _active;
        private string _baseUrl;

        /// <summary>The service's base URL, what the app's _web_api is set to, e.g. http://127.0.0.1:43121/PCL.svc/</summary>
        public string BaseUrl => _baseUrl;

        /// <summary>Requests being served right now.</summary>
        public int ActiveRequests => Volatile.Read(ref _active);

        /// <summary>The JSON file that keeps the records.</summary>
        internal string DataFile => _api.Store.Path;

        private ErpService(Api api)
        {
            _api = api;
        }

        /// <summary>Starts the service on url (loopback only; port 0 takes a free port), keeping its records in dataDir.</summary>
        public static ErpService Start(string dataDir, string url = "http://127.0.0.1:0/")
        {
            var uri = new Uri(url);
            if (!uri.IsLoopback)
                throw new ArgumentException("The web service stand-in binds to a loopback address only: " + url);
            var address = uri.HostNameType == UriHostNameType.IPv6 ? IPAddress.IPv6Loopback : IPAddress.Loopback;

            var store = new Store(System.IO.Path.Combine(System.IO.Path.GetFullPath(dataDir), "erp-server.json"));
            var api = new Api(store);

            // An empty builder: no configuration files, watchers or logging, only Kestrel on the loopback address.
            var builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions
            {
                ContentRootPath = AppContext.BaseDirectory,
                ApplicationName = typeof(ErpService).Assembly.GetName().Name,
            });
            builder.WebHost.UseKestrelCore();
            builder.WebHost.ConfigureKestrel(o => o.Listen(address, uri.Port));
            var app = builder.Build();

            var service = new ErpService(api) { _app = app };
            app.Run(async context =>
            {
                Interlocked.Increment(ref service._active);
                try
                {
                    await Serve(api, context);
                }
                finally
                {
                    Interlocked.Decrement(ref service._active);
                }
            });

            app.StartAsync().GetAwaiter().GetResult();
            var addresses = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses;
            string bound = addresses.First().TrimEnd('/');
            service._baseUrl = bound + "/PCL.svc/";
            return service;
        }

        private static async System.Threading.Tasks.Task Serve(Api api, HttpContext context)
        {
            string path = context.Request.Path.Value ?? "";
            const string prefix = "/PCL.svc/";
            if (!path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                context.Response.StatusCode = 404;
                return;
            }
            string method = path.Substring(prefix.Length);
            byte[] body;
            using (var ms = new MemoryStream())
            {
                await context.Request.Body.CopyToAsync(ms);
                body = ms.ToArray();
            }
            string host = context.Request.Scheme + "://" + context.Request.Host.Value + prefix;
            var answer = api.Handle(method, context.Request.Method, body, host);
            context.Response.StatusCode = answer.Status;
            if (answer.Body != null)
            {
                context.Response.ContentType = "application/json; charset=utf-8";
                await context.Response.Body.WriteAsync(answer.Body, 0, answer.Body.Length);
            }
        }

        public void Dispose()
        {
            try
            {
                _app.StopAsync().GetAwaiter().GetResult();
            }
            catch (Exception) { }
            ((IDisposable)_app).Dispose();
        }
    }
}
