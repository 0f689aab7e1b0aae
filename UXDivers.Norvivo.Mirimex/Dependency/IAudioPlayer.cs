/*
 * Audio player contract: Init takes a file path, the control calls return success flags, and
 * progress and play-state changes arrive as events.
 */
using UXDivers.Norvivo;
using System;

namespace UXDivers.Norvivo.Mirimex.Dependency
{
	public interface IAudioPlayer
	{
		event EventHandler<ChangedCurrentTimeEventHandler> ChangedCurrentTime;
		event EventHandler<ChangedStatePlayerEventHandler> ChangedStatePlayer;
		TimeSpan TotalTime{ get;}
		bool IsPlaying{ get;}
		void Init (string pathFile);
		bool Play();
		bool Pause();
		bool GoTo(int percent);
		bool Dispose();
	}


}
