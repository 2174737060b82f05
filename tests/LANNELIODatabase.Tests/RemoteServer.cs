using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace LANNELIODatabase.Tests;

/// <summary>
/// A Debian FTP or SFTP server started on 127.0.0.1 for one test, sharing a temporary folder, with
/// user "tester" and password "secret". FTP: python3-pyftpdlib as users start it; SFTP: rclone.
/// </summary>
public sealed class RemoteServer : IDisposable
{
    private readonly Process process;

    public string Folder { get; } = Path.Combine(Path.GetTempPath(), "remote" + Guid.NewGuid().ToString("N"));

    public int Port { get; }

    private RemoteServer(Func<string, int, ProcessStartInfo> start)
    {
        Directory.CreateDirectory(Folder);
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        var info = start(Folder, Port);
        info.UseShellExecute = false;
        info.RedirectStandardOutput = info.RedirectStandardError = true;
        process = Process.Start(info)!;
        process.OutputDataReceived += (s, e) => { };
        process.ErrorDataReceived += (s, e) => { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();

        for (var waited = 0; ; waited += 100)
        {
            try
            {
                using var client = new TcpClient();
                client.Connect(IPAddress.Loopback, Port);
                return;
            }
            catch (SocketException) when (waited < 15000 && !process.HasExited)
            {
                System.Threading.Thread.Sleep(100);
            }
        }
    }

    public static RemoteServer Ftp() => new((folder, port) => new ProcessStartInfo(File.Exists("/usr/bin/python3") ? "/usr/bin/python3" : "python3",
        $"-m pyftpdlib -i 127.0.0.1 -p {port} -w -d \"{folder}\" -u tester -P secret"));

    public static RemoteServer Sftp() => new((folder, port) => new ProcessStartInfo("rclone",
        $"serve sftp \"{folder}\" --addr 127.0.0.1:{port} --user tester --pass secret --config /dev/null"));

    private bool disposed;

    public void Dispose()
    {
        if (disposed)
            return;
        disposed = true;
        if (!process.HasExited)
            process.Kill();
        process.WaitForExit(5000);
        process.Dispose();
        Directory.Delete(Folder, true);
    }
}
