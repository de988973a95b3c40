namespace Valdezo.Charts
{
    /// <summary>
    /// What the keyboard state is.
    /// </summary>
	public enum KeyState
	{
        /// <summary>
        /// No keys pressed.
        /// </summary>
		Normal,
        /// <summary>
        /// A Key was pressed and is being held down.
        /// </summary>
		Down,
        /// <summary>
        /// A Key was pressed and is being released.
        /// </summary>
		Up,
        /// <summary>
        /// A key was pressed and is being held down.
        /// </summary>
		Hold
	}
}
