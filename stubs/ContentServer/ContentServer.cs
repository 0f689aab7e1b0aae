// Stand-in for the tour content server (it can't be had here). It answers the app's HTTP for any host,
// as the proxy that http_proxy names: ws_mobile_v2/settings_parcorsi.txt is the settings file of the
// data folder, and ws_mobile_v2/down/perc_{tour}_{lang}.zip is built from that tour language's SQL
// (percorsoart.db) and the media it names, and sent at a modest pace. While the device's network is off
// (Reachable false) no request gets through, and a transfer under way is cut.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SQLite;

namespace StandIn
{
	public class ContentServer : IDisposable
	{
		const int ChunkBytes = 4096;
		static readonly TimeSpan ChunkPause = TimeSpan.FromMilliseconds(150);

		readonly string _dataFolder;
		readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
		readonly CancellationTokenSource _stop = new CancellationTokenSource();

		public ContentServer(string dataFolder)
		{
			_dataFolder = dataFolder;
		}

		public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

		public volatile bool Reachable = true;

		public void Start()
		{
			_listener.Start();
			Task.Run(async () =>
			{
				while (!_stop.IsCancellationRequested)
				{
					TcpClient client;
					try
					{
						client = await _listener.AcceptTcpClientAsync(_stop.Token);
					}
					catch (Exception)
					{
						return;
					}
					_ = Task.Run(() => Serve(client));
				}
			});
		}

		void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					var stream = client.GetStream();
					var reader = new StreamReader(stream, Encoding.ASCII);
					var request = reader.ReadLine()?.Split(' ');
					while (!string.IsNullOrEmpty(reader.ReadLine()))
					{
					}
					if (!Reachable || request == null || request.Length < 2)
					{
						Cut(client);
						return;
					}
					var path = request[1].StartsWith("/") ? request[1].Split('?')[0] : new Uri(request[1]).AbsolutePath;
					var body = Answer(path);
					var head = body == null ? "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\n" : "HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\n";
					var headBytes = Encoding.ASCII.GetBytes(head + "Connection: close\r\n\r\n");
					stream.Write(headBytes, 0, headBytes.Length);
					for (var sent = 0; body != null && sent < body.Length; sent += ChunkBytes)
					{
						if (!Reachable)
						{
							Cut(client);
							return;
						}
						stream.Write(body, sent, Math.Min(ChunkBytes, body.Length - sent));
						if (body.Length > ChunkBytes)
							Thread.Sleep(ChunkPause);
					}
				}
				catch (IOException)
				{
				}
			}
		}

		static void Cut(TcpClient client)
		{
			client.LingerState = new LingerOption(true, 0);
			client.Close();
		}

		byte[] Answer(string path)
		{
			const string root = "/ws_mobile_v2/";
			if (path == root + "settings_parcorsi.txt")
				return File.ReadAllBytes(Path.Combine(_dataFolder, "settings_parcorsi.txt"));
			if (path.StartsWith(root + "down/") && path.EndsWith(".zip"))
			{
				var tour = Path.Combine(_dataFolder, Path.GetFileNameWithoutExtension(path));
				if (Directory.Exists(tour))
					return BuildZip(tour);
			}
			return null;
		}

		/// <summary>The tour language's zip: percorsoart.db made from its SQL, and the media it names.</summary>
		byte[] BuildZip(string tourFolder)
		{
			var dbPath = Path.Combine(Path.GetTempPath(), "percorsoart-" + Guid.NewGuid() + ".db");
			List<string> media;
			try
			{
				using (var db = CreateDatabase(Path.Combine(tourFolder, "percorsoart.sql"), dbPath))
					media = db.QueryScalars<string>("SELECT Nome FROM tbl_multimedia_content").Distinct().ToList();
				using (var zipBytes = new MemoryStream())
				{
					using (var zip = new ZipArchive(zipBytes, ZipArchiveMode.Create))
					{
						zip.CreateEntryFromFile(dbPath, "percorsoart.db", CompressionLevel.NoCompression);
						foreach (var name in media)
							zip.CreateEntryFromFile(Path.Combine(_dataFolder, "media", name), name, CompressionLevel.NoCompression);
					}
					return zipBytes.ToArray();
				}
			}
			finally
			{
				File.Delete(dbPath);
			}
		}

		/// <summary>Makes the database at dbPath by running the statements of the SQL file, one to a line's end.</summary>
		public static SQLiteConnection CreateDatabase(string sqlFile, string dbPath)
		{
			var db = new SQLiteConnection(dbPath);
			foreach (var statement in File.ReadAllText(sqlFile).Split(new[] { ";\n" }, StringSplitOptions.RemoveEmptyEntries).Where(s => s.Trim().Length > 0))
				db.Execute(statement);
			return db;
		}

		public void Dispose()
		{
			_stop.Cancel();
			_listener.Stop();
		}
	}
}
