/*
 * Event arguments carrying the audio player's position and percentage progress.
 */
using System;

namespace UXDivers.Norvivo.Mirimex.Dependency
{
	public class ChangedCurrentTimeEventHandler: EventArgs
	{
		public TimeSpan CurrentTime { get; set; }
		public int CurrentPerc{get;set;}



	}
}
