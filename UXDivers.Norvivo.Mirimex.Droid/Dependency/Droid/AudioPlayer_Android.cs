/*
 * Wraps an Android MediaPlayer for one audio file at a time and reports playback through two
 * events. Init releases any previous player, builds a new one from a path or URI, and starts a
 * once-a-second timer that raises ChangedCurrentTime with the percentage and time played. Play,
 * Pause, GoTo and Dispose then act on that player. Init calls Dispose, which drops all event
 * handlers, so listeners must subscribe after each Init. Every percentage divides by the track
 * length kept in _millSeconds.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using System;
using System.Timers;

[assembly: Xamarin.Forms.Dependency(typeof(UXDivers.Norvivo.Mirimex.Dependency.Droid.AudioPlayer_Android))]

namespace UXDivers.Norvivo.Mirimex.Dependency.Droid
{
    class AudioPlayer_Android : IAudioPlayer
    {
        MediaPlayer _mediaPlayer;
        /// <summary>
        /// Track length in milliseconds, set by Init; it is 0 when no player could be created.
        /// </summary>
        long _millSeconds;
        System.Timers.Timer tmrRefresh;

        TimeSpan _totalTime;

        public TimeSpan TotalTime
        {
            get
            {
                return _totalTime;
            }
        }
        /// <summary>
        /// Reads false, rather than failing, when Init produced no player or after Dispose has run.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                if (_mediaPlayer != null && _mediaPlayer.IsPlaying)
                    return true;

                return false;
            }
        }

        public event EventHandler<ChangedCurrentTimeEventHandler> ChangedCurrentTime;
        public event EventHandler<ChangedStatePlayerEventHandler> ChangedStatePlayer;

        public bool GoTo(int percent)
        {
            try
            {
                // With a 200000 ms track, 50% gives 100000.
                int milliseconds = (int)(percent * _millSeconds / 100);
                // Both positions become whole percentages. At 50% of a 200000 ms track with the
                // player at 96000 ms, the values 50 and 48 differ by 2, so no seek happens but
                // true is still returned; only a jump of 5 points or more moves the player.
                int percentOriginal = milliseconds * 100 / (int)_millSeconds;
                int currentPerc = _mediaPlayer.CurrentPosition * 100 / (int)_millSeconds;
                if (Math.Abs(percentOriginal - currentPerc) >= 5)
                {
                    _mediaPlayer.SeekTo(milliseconds);
                }

                return true;
            }
            catch (Exception)
            {
                // Any failure, such as having no player or dividing by a zero length, returns
                // false instead of throwing.
                return false;
            }
        }

        public void Init(string pathFile)
        {
            Dispose();
            if (ChangedStatePlayer != null)
            {
                ChangedStatePlayer(this, new ChangedStatePlayerEventHandler()
                {
                    IsPlaying = false
                });
            }
            _mediaPlayer = MediaPlayer.Create(global::Android.App.Application.Context, Android.Net.Uri.Parse(pathFile));
            // The duration stays the divisor for every percentage, so a stream with no known
            // length breaks the progress math. Create gives null for a missing or unsupported
            // file: the player then has no length and stays silent.
            _millSeconds = _mediaPlayer?.Duration ?? 0;

            _totalTime = TimeSpan.FromMilliseconds(_millSeconds);
            if (_mediaPlayer == null)
                return;

            // When the track ends the player is rewound to the start, so a later Play begins again
            // from zero, and listeners are told that playback stopped.
            _mediaPlayer.Completion += (o, e) => {
                // playback completed
                _mediaPlayer.SeekTo(0);
                if (ChangedStatePlayer != null)
                {
                    ChangedStatePlayer(this, new ChangedStatePlayerEventHandler()
                    {
                        IsPlaying = false
                    });
                }

            };

            tmrRefresh = new System.Timers.Timer(1000); // Set up the timer for 1 seconds
            // Runs on a thread-pool thread, not the UI thread, and keeps firing while playback is
            // paused; errors, such as dividing by a zero length, are swallowed silently.
            tmrRefresh.Elapsed += (o, e) =>
            {
                try
                {
                    int percentPlayed = _mediaPlayer.CurrentPosition * 100 / (int)_millSeconds;

                    if (ChangedCurrentTime != null)
                    {
                        ChangedCurrentTime(this, new ChangedCurrentTimeEventHandler()
                        {
                            CurrentPerc = percentPlayed,
                            CurrentTime = TimeSpan.FromMilliseconds(_mediaPlayer.CurrentPosition),
                        });
                    }
                }
                catch (Exception)
                {

                }
            };
            tmrRefresh.Start();
        }

        public bool Pause()
        {
            try
            {
                if (_mediaPlayer.IsPlaying)
                {
                    _mediaPlayer.Pause();
                }

                // Pause and Play report the new state even when the player was already in it, so
                // listeners get an event on every successful call.
                if (ChangedStatePlayer != null)
                {
                    ChangedStatePlayer(this, new ChangedStatePlayerEventHandler()
                    {
                        IsPlaying = false
                    });
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Play()
        {
            try
            {
                if (!_mediaPlayer.IsPlaying)
                {
                    _mediaPlayer.Start();
                }

                if (ChangedStatePlayer != null)
                {
                    ChangedStatePlayer(this, new ChangedStatePlayerEventHandler()
                    {
                        IsPlaying = true
                    });
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Clears the handlers, then stops and frees the timer and releases the native player. Both
        /// fields are nulled, so calling it again only clears handlers, and it returns true in
        /// every case.
        /// </summary>
        public bool Dispose()
        {
            ChangedStatePlayer = null;
            ChangedCurrentTime = null;
            if (tmrRefresh != null)
            {
                tmrRefresh.Stop();
                tmrRefresh.Close();
                tmrRefresh.Dispose();
                tmrRefresh = null;
            }
            if (_mediaPlayer != null)
            {
                _mediaPlayer.Stop();
                _mediaPlayer.Release();
                _mediaPlayer.Dispose();
                _mediaPlayer = null;
            }
            System.GC.Collect();

            return true;
        }
    }
}
