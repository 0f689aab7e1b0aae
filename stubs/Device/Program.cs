// The stand-in device's console: starts the app, prints the screen, and reads the commands of the
// touch screen and the sensors from standard input, so a run can be typed or piped.
using System;
using System.Threading;

namespace StandIn
{
	static class Program
	{
		class LogcatWriter : System.IO.TextWriter
		{
			readonly System.IO.TextWriter _screen;
			readonly System.IO.StreamWriter _log;
			readonly System.Text.StringBuilder _line = new System.Text.StringBuilder();

			public LogcatWriter(System.IO.TextWriter screen, string path)
			{
				_screen = screen;
				_log = new System.IO.StreamWriter(path, true) { AutoFlush = true };
			}

			public override System.Text.Encoding Encoding => _screen.Encoding;

			public override void Write(char value)
			{
				lock (_line)
				{
					if (value != '\n')
					{
						_line.Append(value);
						return;
					}
					var text = _line.ToString();
					_line.Clear();
					(text.StartsWith("[") ? _screen : _log).WriteLine(text);
				}
			}
		}

		static int Main(string[] args)
		{
			string locale = Environment.GetEnvironmentVariable("LANG") ?? "en_US", data = ".device", content = null;
			for (var i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--locale")
					locale = args[i + 1];
				else if (args[i] == "--data")
					data = args[i + 1];
				else if (args[i] == "--content-server")
					content = args[i + 1];
			}
			if (locale == "C" || locale.StartsWith("C."))
				locale = "en_US";
			var phone = new Phone(locale, data);
			// The app's own log lines go to the device's log (logcat.txt in its data folder); what the
			// stand-ins say, in brackets, and the screen go to the console.
			var screen = Console.Out;
			Console.SetOut(new LogcatWriter(screen, System.IO.Path.Combine(data, "logcat.txt")));
			screen.WriteLine(Phone.Help);
			if (content != null)
			{
				// The content server's stand-in, on this machine: the app's HTTP goes to it as to a proxy.
				var server = new ContentServer(content);
				server.Start();
				Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
				phone.NetworkChanged += on => server.Reachable = on;
			}
			phone.Launch();
			screen.WriteLine(phone.Render());

			// Commands are read on their own thread and run on the main thread, one at a time.
			string line = null;
			var ready = new AutoResetEvent(false);
			var taken = new AutoResetEvent(false);
			new Thread(() =>
			{
				do
				{
					line = Console.ReadLine();
					ready.Set();
					taken.WaitOne();
				} while (line != null);
			}) { IsBackground = true }.Start();
			while (true)
			{
				while (!ready.WaitOne(0))
					phone.Wait(0.05);
				var command = line;
				if (command == null || command.Trim() == "quit")
					return 0;
				if (Console.IsInputRedirected)
					screen.WriteLine("> " + command);
				screen.WriteLine(command.Trim() == "help" ? Phone.Help : phone.Execute(command));
				taken.Set();
			}
		}
	}
}
