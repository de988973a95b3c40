/*
 * Plays a series of speaker beeps through the Win32 Beep function when a notification needs a
 * response, and can copy and trace its settings. DoResponse reads the settings each time it runs,
 * so property changes take effect on the next response.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using ELM.AdvisorLibrary;

namespace ELM.AdvisorClient
{
	/// <summary>
	/// Beep response.
	/// </summary>
	[Serializable]
	public class BeepResponse : Response
	{
		#region Members
		private int m_nFrequency = 200;
		/// <summary>
		/// Number of beeps per response; zero or less plays none.
		/// </summary>
		private int m_nRepeat = 2;
		private int m_nDuration = 10;
		/// <summary>
		/// Pause in milliseconds between beeps, not after the last one.
		/// </summary>
		private int m_nDelay = 10;
		#endregion Members

		public BeepResponse() : base(ELM.AdvisorClient.ResponseType.Beep)
		{	
		}

		[DllImport("Kernel32.dll")]
		public static extern int Beep(int nFreq, int nDuration);

		/// <summary>
		/// Copies all four settings into a fresh instance; the response type is set by the
		/// constructor.
		/// </summary>
		public override Response Copy()
		{
			BeepResponse beepResponse = new BeepResponse();
			beepResponse.Frequency = this.Frequency;
			beepResponse.Duration = this.Duration;
			beepResponse.Delay = this.Delay;
			beepResponse.Repeat = this.Repeat;
			return beepResponse;
		}

		public override void Dump()
		{
			System.Diagnostics.Trace.WriteLine(string.Format("{0} object", this.GetType().ToString()));
			System.Diagnostics.Trace.Indent();
			System.Diagnostics.Trace.WriteLine(string.Format("Frequency: {0}", this.Frequency));
			System.Diagnostics.Trace.WriteLine(string.Format("Duration: {0}", this.Duration));
			System.Diagnostics.Trace.WriteLine(string.Format("Delay: {0}", this.Delay));
			System.Diagnostics.Trace.WriteLine(string.Format("Repeat: {0}", this.Repeat));
			System.Diagnostics.Trace.Unindent();
		}

		public int Frequency
		{
			get{return this.m_nFrequency;}
			set{ this.m_nFrequency = value;}
		}

		public int Repeat
		{
			get{return this.m_nRepeat;}
			set{ this.m_nRepeat = value;}
		}			

		public int Duration
		{
			get{return this.m_nDuration;}
			set{ this.m_nDuration = value;}
		}			

		public int Delay
		{
			get{return this.m_nDelay;}
			set{ this.m_nDelay = value;}
		}

		public override void DoResponse(DesktopNotification desktopNotification)
		{
			for(int  n = 0; n < this.m_nRepeat; n++)
			{
				// Beep returns zero on failure, so the remaining repeats are skipped.
				if(Beep(this.Frequency, this.Duration) == 0)
				{
					break;
				}
				// With the defaults of 2 repeats and a 10 ms delay this gives beep, 10 ms pause,
				// beep, with no trailing sleep.
				if(n < this.m_nRepeat - 1)
				{
					Thread.Sleep(m_nDelay);
				}
			}
		}
	}
}
