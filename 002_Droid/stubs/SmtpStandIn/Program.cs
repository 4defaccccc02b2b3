// Stand-in for the app's mail server: takes AUTH with the one user and password given to it,
// refuses any other, and stores each message that it receives as a .eml file in a folder.
// Usage: SmtpStandIn <folder> <user> <password> [port, 587]
using System;
using System.Buffers;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.Protocol;
using SmtpServer.Storage;

/// <summary>
/// Runs an SMTP server that accepts mail only after AUTH and writes each received message to a
/// folder.
/// </summary>
public static class SmtpStandIn
{
    public static async Task Main(string[] args)
    {
        // The port is an optional fourth argument, and int.Parse throws if it is not a number; the
        // first three arguments must be present.
        int port = args.Length > 3 ? int.Parse(args[3]) : 587;
        Console.WriteLine("SMTP stand-in on port " + port + ", storing messages in " + Path.GetFullPath(args[0]));
        // With no cancellation token, the server runs until the process ends.
        await RunAsync(args[0], args[1], args[2], port, CancellationToken.None);
    }

    public static Task RunAsync(string folder, string user, string password, int port, CancellationToken cancellationToken)
    {
        // Does nothing when the folder already exists.
        Directory.CreateDirectory(folder);
        // Clients must AUTH before sending, and they may do so over a connection without TLS.
        ISmtpServerOptions options = new SmtpServerOptionsBuilder()
            .ServerName("localhost")
            .Endpoint(endpoint => endpoint.Port(port).AuthenticationRequired(true).AllowUnsecureAuthentication(true))
            .Build();
        var services = new SmtpServer.ComponentModel.ServiceProvider();
        // Accepts only the exact user and password pair given; any other pair is refused.
        services.Add(new DelegatingUserAuthenticator((u, p) => u == user && p == password));
        services.Add(new FolderMessageStore(folder));
        // The returned task is the running server itself.
        return new SmtpServer.SmtpServer(options, services).StartAsync(cancellationToken);
    }

    private class FolderMessageStore : MessageStore
    {
        private readonly string folder;

        public FolderMessageStore(string folder)
        {
            this.folder = folder;
        }

        public override async Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
        {
            // The name is UTC time down to seven fractional-second digits, in the form
            // yyyyMMdd_HHmmss_fffffff.eml.
            string path = Path.Combine(folder, DateTime.UtcNow.ToString("yyyyMMdd_HHmmss_fffffff") + ".eml");
            // The buffer holds the message as received; ToArray joins its segments into one array.
            await File.WriteAllBytesAsync(path, buffer.ToArray(), cancellationToken);
            Console.WriteLine("Stored " + path);
            // Ok tells the client the message was accepted.
            return SmtpResponse.Ok;
        }
    }
}
