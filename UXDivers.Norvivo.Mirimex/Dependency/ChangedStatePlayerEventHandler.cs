/*
 * Event arguments telling listeners whether the audio player is now playing.
 */
using System;

namespace UXDivers.Norvivo.Mirimex.Dependency
{
	public class ChangedStatePlayerEventHandler:EventArgs
	{
		public bool IsPlaying{get;set;}
	}
}
