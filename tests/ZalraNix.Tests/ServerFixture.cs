/*
 * Starts a server process under mono on a free loopback port, using its own copy of the data
 * folder. It waits until the port accepts connections and points DalriZa.BzAjax.ApiUrl at it.
 * Through ServerCollection, xUnit makes one instance for the "server" collection, so every test
 * class in it shares this server and DataDir. Dispose kills the process and deletes the copy.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

/// <summary>
/// Starts the stand-in server (stubs/Server) on a free loopback port with a copy of its data folder,
/// and points DalriZa.BzAjax.ApiUrl at it.
/// </summary>
public sealed class ServerFixture : IDisposable
{
    private readonly Process process;
    public string BaseUrl { get; }
    public string DataDir { get; }

    /// <summary>
    /// Walks up from the test's base directory to the folder holding ZalraNix.sln. If no folder
    /// above has it, dir becomes null and the next check throws.
    /// </summary>
    public static string Root
    {
        get
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "ZalraNix.sln"))) dir = dir.Parent;
            return dir.FullName;
        }
    }

    public ServerFixture()
    {
        // DataDir is named after the port, so separate runs on different ports never share a data
        // copy.
        int port = FreePort();
        BaseUrl = "http://127.0.0.1:" + port;
        string serverDir = Path.Combine(Root, "stubs", "Server", "bin", "Debug", "net48");
        DataDir = Path.Combine(Path.GetTempPath(), "standin-" + port);
        Copy(Path.Combine(serverDir, "data"), DataDir);
        process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(serverDir, "StandInServer.exe") + "\" \"" + DataDir + "\" " + BaseUrl)
        {
            UseShellExecute = false,
            RedirectStandardOutput = true
        });
        // Standard output is redirected and drained in the background through an empty handler, so
        // the server never stalls on a full pipe.
        process.OutputDataReceived += (s, e) => { };
        process.BeginOutputReadLine();
        // Tries to connect up to 100 times, 100 ms apart, about 10 s. If the port never opens,
        // construction still finishes and the tests fail on their first request.
        for (int i = 0; i < 100; i++)
        {
            try { new TcpClient("127.0.0.1", port).Close(); break; }
            catch (SocketException) { Thread.Sleep(100); }
        }
        DalriZa.BzAjax.ApiUrl = BaseUrl;
    }

    /// <summary>A loopback port that is free now.</summary>
    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // Port 0 lets the system choose a port. Stop frees it again, so the number is only free at
        // this moment.
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// Copies recursively and overwrites files that already exist.
    /// </summary>
    private static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
        foreach (var d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
    }

    public void Dispose()
    {
        // Errors are swallowed, so a process that has already exited or a folder in use does not
        // make teardown throw.
        try { process.Kill(); } catch { }
        try { Directory.Delete(DataDir, true); } catch { }
    }
}

[CollectionDefinition("server")]
public class ServerCollection : ICollectionFixture<ServerFixture> { }
