using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Game.Tests
{
	/// <summary>The remote app config served on loopback as play.sh does; the config host points at it
	/// while the returned scope lasts.</summary>
	public static class ConfigServer
	{
		private static readonly Dictionary<string, int> sPorts = new Dictionary<string, int>();
		public static string LogFile { get; } = Path.Combine(Path.GetTempPath(), "cats-config-" + Guid.NewGuid().ToString("N") + ".log");

		/// <summary>Serves stubs/ConfigServer, or another folder laid out the same way.</summary>
		public static IDisposable Serve(string root = null)
		{
			root ??= Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/ConfigServer");
			if (!sPorts.TryGetValue(root, out int port))
			{
				var probe = new TcpListener(System.Net.IPAddress.Loopback, 0);
				probe.Start();
				sPorts[root] = port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				var info = new ProcessStartInfo("bash", $"-c \"exec python3 -m http.server --bind 127.0.0.1 {port} --directory '{root}' 2>>'{LogFile}'\"");
				var server = Process.Start(info);
				AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { server.Kill(); } catch { } };
				for (int i = 0; i < 100 && !Listening(port); i++) Thread.Sleep(50);
			}
			Environment.SetEnvironmentVariable("STANDIN_HOSTS", $"config.example=http://127.0.0.1:{port}");
			return new Scope();
		}

		/// <summary>Requests the server has answered so far (waits a little for one that is under way).</summary>
		public static int RequestsAtLeast(int count)
		{
			int n = 0;
			for (int i = 0; i < 60 && (n = File.Exists(LogFile) ? File.ReadAllText(LogFile).Split("\"GET ").Length - 1 : 0) < count; i++) Thread.Sleep(50);
			return n;
		}

		private static bool Listening(int port)
		{
			try { using (new TcpClient("127.0.0.1", port)) return true; }
			catch (SocketException) { return false; }
		}

		private sealed class Scope : IDisposable
		{
			public void Dispose() => Environment.SetEnvironmentVariable("STANDIN_HOSTS", null);
		}
	}
}
