namespace Valdezo.Elements.Frame
{
	using System;

    using Valdezo.Utils.Serialization;

	/// <summary>
	/// Represends Image Frame style.
	/// </summary>
	[Serializable]
	public enum ImageFrameStyle
    {
		/// <summary>
        /// Blur effect
		/// </summary>
        blur,

        /// <summary>
        /// Classic style
        /// </summary>
        classic,

        /// <summary>
        /// Cloth frame
        /// </summary>
        clothframe,

        /// <summary>
        /// Crystall effect
        /// </summary>
        crystal,

        /// <summary>
        /// C shape style
        /// </summary>
        cshape,

        /// <summary>
        /// Corner curl effect
        /// </summary>
        curl,

        /// <summary>
        /// Four eyes
        /// </summary>
        foureyes,

        /// <summary>
        /// Four nail style
        /// </summary>
        fournail,

        /// <summary>
        /// Four point effect
        /// </summary>
        fourpoint,

        /// <summary>
        /// Gradiend frame
        /// </summary>
        gradient,

        /// <summary>
        /// Marble style
        /// </summary>
        marble,

        /// <summary>
        /// Pigeoneye effect
        /// </summary>
        pigeoneye,

        /// <summary>
        /// Reverse L shape style
        /// </summary>
        reverseLshape,

        /// <summary>
        /// Rough style
        /// </summary>
        rough,

        /// <summary>
        /// Screen style
        /// </summary>
        screen,

        /// <summary>
        /// Silkscreen style
        /// </summary>
        silkscreen,

        /// <summary>
        /// Simple style
        /// </summary>
        simple,

        /// <summary>
        /// Simple stripe frame
        /// </summary>
        simplestripe,

        /// <summary>
        /// Stained glass style
        /// </summary>
        stainedglass,

        /// <summary>
        /// Stone style
        /// </summary>
        stone,

        /// <summary>
        /// String paint style
        /// </summary>
        stringpaint,

        /// <summary>
        /// Stripe style
        /// </summary>
        stripe,

        /// <summary>
        /// Thick bottom frame
        /// </summary>
        thickbottom,

        /// <summary>
        /// Thick right frame
        /// </summary>
        thickright,

        /// <summary>
        /// Thick top frame
        /// </summary>
        thicktop,

        /// <summary>
        /// Tile style
        /// </summary>
        tile,

        /// <summary>
        /// Wood floor style
        /// </summary>
        woodfloor,

        /// <summary>
        /// Wood frame style
        /// </summary>
        woodframe,

        /// <summary>
        /// Shade style
        /// </summary>
        shade,

        /// <summary>
        /// Shade style
        /// </summary>
        shade2,
    }
}
