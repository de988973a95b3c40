/*
 * A response that plays a wave file through winmm. It keeps a trimmed file name and a volume.
 * DoResponse throws if the name is empty or the file does not exist. Otherwise it saves the
 * current wave-out volume of device 0, sets the stored volume, starts PlaySound and writes the
 * saved volume back. Copy and Dump go through the public properties. Because the class is marked
 * serializable, both fields travel with it.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

using System.Diagnostics;


namespace ELM.AdvisorClient
{
    /// <summary>
    /// This is the actual sound file response class.  This class contains the sound file name and the
    /// volume the sounde file will be played at.
    /// </summary>
    [Serializable()]
	public class SoundFileResponse : ELM.AdvisorClient.Response
	{
        #region Imported DLL Functions

        /// <summary>
        /// This function imports the original multi-media play sound in the WIN32 library.
        /// </summary>
        /// <param name="sSound">The sound file to play.</param>
        /// <param name="hmod">Currently not used (set to 0)</param>
        /// <param name="dwSoundFlags">The flags that are set.</param>
        /// <returns></returns>
        [DllImport("Winmm.dll", CharSet=CharSet.Auto)]
        public static extern int PlaySound(String sSound, int hmod, int dwSoundFlags);

        /// <summary>
        /// This function imports the WIN32 call to get wave out volume.
        /// </summary>
        /// <param name="uDeviceID">The device ID to set for the wave out.  Usually 0 = master.</param>
        /// <param name="lpdwVolume">The volume contains the point to the variable to get the volume.</param>
        /// <returns></returns>
        [DllImport("winmm.dll")]
        public static extern int waveOutGetVolume(int uDeviceID, ref int lpdwVolume);

        /// <summary>
        /// This function imports the WIN32 call to set the wave out volume.
        /// </summary>
        /// <param name="uDeviceID">The device ID to set for the wave out.  Usually 0 = master.</param>
        /// <param name="dwVolume">The volume to set wave out to.</param>
        /// <returns></returns>
        [DllImport("winmm.dll")]
        public static extern int waveOutSetVolume(int uDeviceID, int dwVolume);

        #endregion

        /// <summary>
        /// This constructor just tells our base the type of the response object.
        /// </summary>
		public SoundFileResponse() : base(ResponseType.SoundFile, false)
		{
		}

        // This member variable contains the sound file name to be played when this response is finally executed.
        private string m_sFileName = "";

        /// <summary>
        /// This overrides responses call to allow the sound file response to handle playing its
        /// sound file.
        /// </summary>
        /// <param name="desktopNotification">This variable is currently ignored.</param>
        public override void DoResponse(ELM.AdvisorLibrary.DesktopNotification desktopNotification)
        {
            // Make sure we have a sound file name.
            if (m_sFileName.Length == 0)
                throw new System.ApplicationException("Unable to play sound file.  No sound file specified.");

            // Validate the existance of the file.
            if (!File.Exists(m_sFileName))
                throw new System.ApplicationException("Unable to play sound file.  The file \"" + m_sFileName + "\" does not exist.");

            // Play the sound file out the main sound card.
            int nCurrentVolume = 0;
            // Saves the device-0 level so it can be put back after playback starts.
            waveOutGetVolume(0, ref nCurrentVolume);
            // m_nVolume is passed as the dwVolume value without any conversion.
            waveOutSetVolume(0, m_nVolume);

            // The flag value is passed unchanged, with hmod set to 0.
            PlaySound(m_sFileName, 0, 0x20010);   // This plays the file to the end (on the queued-response thread) without stopping a sound already playing.

            // Writes the saved level back as soon as PlaySound returns.
            waveOutSetVolume(0, nCurrentVolume);

        }    

        /// <summary>
        /// This overrides responses copy so that sound file responses can be copied.
        /// </summary>
        /// <returns>The copied sound file response.</returns>
        public override Response Copy()
        {
            // Built through the public setters, so FileName is trimmed again. The new object holds
            // the same string reference and volume value, and editing either response's properties
            // later does not affect the other.
            SoundFileResponse soundFileResponse = new SoundFileResponse();

            soundFileResponse.FileName = FileName;
            soundFileResponse.Volume   = Volume;

            return soundFileResponse;
        }

        /// <summary>
        /// This function overrides Response.Dump so that the contents of a sound file response 
        /// can be dump out for debugging.
        /// </summary>
        public override void Dump()
        {
            // Writes to the Trace listeners, with the two fields indented one level under the type
            // name.
            Trace.WriteLine(GetType().ToString() + " object");
            Trace.Indent();
            Trace.WriteLine("FileName: " + FileName );
            Trace.WriteLine("Volume: " + Volume);
            Trace.Unindent();
        }

        /// <summary>
        /// This property accessors the file name being stored in this sound file response.
        /// </summary>
        public string FileName
        {
            get
            {
                return m_sFileName;
            }

            // Trimming turns a name made only of spaces into an empty string, which DoResponse
            // then rejects. A null value throws here at the Trim call.
            set
            {
                // Make sure there's no leading or trailing spaces.
                m_sFileName = value.Trim();
            }
        }

        // This member variable contains the volume to play the sound file at.
        private int m_nVolume = 0;

        /// <summary>
        /// This property sets the volume in our sound file response.
        /// </summary>
        public int Volume
        {
            get
            {
                return m_nVolume;
            }

            set
            {
                // Stored without a range check; any int is accepted and later passed to
                // waveOutSetVolume as it is.
                m_nVolume = value;
            }
        }

    }

}
