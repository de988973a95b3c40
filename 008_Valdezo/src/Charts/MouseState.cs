namespace Valdezo.Charts
{
    /// <summary>
    /// What the state of the mouse is
    /// </summary>
	internal enum MouseState
	{
        /// <summary>
        /// This mouse is on the task of default action.
        /// </summary>
		Normal=0,
        /// <summary>
        /// User has clicked the mouse button.
        /// </summary>
        Click,
        /// <summary>
        /// The mouse is in moved state.
        /// </summary>
		Track,
        /// <summary>
        /// The right mouse has clicked.
        /// </summary>
		RighClick,
        /// <summary>
        /// User has scrolled the mouse wheel in order to zoom.
        /// </summary>
		Wheel
	}
}
