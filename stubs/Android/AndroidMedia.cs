// Stand-in for Mono.Android's Android.Media (no registry serves it): MediaPlayer plays a WAV file on the
// stand-in device's clock; its duration is read from the file's header.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Android.Content;
using Android.OS;

namespace Android.Media
{
	public enum RingtoneType
	{
		Notification = 2,
	}

	public static class RingtoneManager
	{
		public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/notification_sound");
	}

	public class MediaPlayer : IDisposable
	{
		readonly Stopwatch _clock = new Stopwatch();
		int _startPosition;
		Timer _endTimer;

		public event EventHandler Completion;

		public int Duration { get; private set; }

		public bool IsPlaying => _clock.IsRunning;

		public int CurrentPosition => Math.Min(Duration, _startPosition + (int)_clock.ElapsedMilliseconds);

		/// <summary>Opens a WAV file; null when it can't be read, as on Android.</summary>
		public static MediaPlayer Create(Context context, Android.Net.Uri uri)
		{
			// Only a RIFF WAV file at a file path is read, and only for its duration; Android's
			// MediaPlayer.Create also opens other formats and content URIs.
			try
			{
				using (var reader = new BinaryReader(File.OpenRead(uri.ToString())))
				{
					if (new string(reader.ReadChars(4)) != "RIFF")
						return null;
					reader.ReadInt32();
					reader.ReadChars(4);
					int byteRate = 0;
					while (reader.BaseStream.Position < reader.BaseStream.Length)
					{
						var chunk = new string(reader.ReadChars(4));
						var size = reader.ReadInt32();
						if (chunk == "fmt ")
						{
							var format = reader.ReadBytes(size);
							byteRate = BitConverter.ToInt32(format, 8);
						}
						else if (chunk == "data" && byteRate > 0)
							return new MediaPlayer { Duration = (int)(size * 1000L / byteRate) };
						else
							reader.BaseStream.Seek(size, SeekOrigin.Current);
					}
				}
			}
			catch (IOException)
			{
			}
			return null;
		}

		public void Start()
		{
			if (CurrentPosition >= Duration)
				_startPosition = 0;
			_clock.Restart();
			ScheduleEnd();
		}

		public void Pause()
		{
			_startPosition = CurrentPosition;
			_clock.Reset();
			_endTimer?.Dispose();
		}

		public void SeekTo(int msec)
		{
			_startPosition = Math.Max(0, Math.Min(Duration, msec));
			if (IsPlaying)
			{
				_clock.Restart();
				ScheduleEnd();
			}
		}

		public void Stop() => Pause();

		public void Release()
		{
			Pause();
			Completion = null;
		}

		public void Dispose() => _endTimer?.Dispose();

		void ScheduleEnd()
		{
			_endTimer?.Dispose();
			_endTimer = new Timer(_ => Looper.Post(() =>
			{
				if (!IsPlaying || CurrentPosition < Duration)
					return;
				Pause();
				Completion?.Invoke(this, EventArgs.Empty);
			}), null, Duration - _startPosition, Timeout.Infinite);
		}
	}
}
