namespace Valdezo.Elements.GuideLine
{
	using System;
    /// <summary>
    /// The state of a GuideLine.
    /// </summary>
	[Serializable]
	public enum GuideLineState
	{
        /// <summary>
        /// No state, no action happening.
        /// </summary>
		Normal,
        /// <summary>
        /// State for an invoked event.
        /// </summary>
		Click,
        /// <summary>
        /// State of a hot event pressed.
        /// </summary>
		Hot,
        /// <summary>
        /// State for a track event.
        /// </summary>
		Track,
        /// <summary>
        /// State for the reset event
        /// </summary>
		Reset
	}
}
