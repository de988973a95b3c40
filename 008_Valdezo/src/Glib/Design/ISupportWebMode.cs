namespace Valdezo.Glib.Design
{
    /// <summary>
    /// Define an interface that defines a interface to indicate the web mode .
    /// </summary>
    public interface ISupportWebMode
    {
        /// <summary>
        /// web mode
        /// </summary>
        bool WebMode { set; get; }
    }
}
