// Stand-in for the app's server (which cannot be had here): every endpoint the app posts to,
// answered from data held in memory, seeded from seed.json. It reads and writes JSON with
// Newtonsoft.Json through the app's own model classes. Start it in-process with
// StubServer.Start("http://127.0.0.1:0"), or alone with `dotnet run --project stubs/Server`.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace TaskServer
{
    public static class StubServer
    {
        /// <summary>Starts a server with fresh seed data on the given loopback address (port 0 picks one) and gives back its address.</summary>
        public static async Task<string> Start(string url)
        {
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            var app = builder.Build();
            Store store = null;
            app.MapPost("/api/{endpoint}", async (HttpContext context, string endpoint) =>
            {
                string body = await new StreamReader(context.Request.Body).ReadToEndAsync();
                context.Response.ContentType = "application/json";
                await context.Response.WriteAsync(Newtonsoft.Json.JsonConvert.SerializeObject(store.Answer(endpoint, body)));
            });
            app.MapGet("/files/{id:int}/{name}", (int id, string name) =>
                store.File(id) is byte[] bytes ? Results.File(bytes, "application/octet-stream", name) : Results.NotFound());
            await app.StartAsync();
            string address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            store = new Store(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")), address);
            return address;
        }

        public static async Task Main(string[] args)
        {
            string address = await Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5080");
            Console.WriteLine("Server stand-in listening on " + address + " (Ctrl+C stops it)");
            await Task.Delay(Timeout.Infinite);
        }
    }
}
