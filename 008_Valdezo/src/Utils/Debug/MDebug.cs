/*
 * A static debugging aid. Log does nothing unless IsActive is set. Output then chooses the
 * targets: MessageBox skips the file, File skips the box, and All uses both. Message boxes also
 * need NoteMessage, and SendError needs SendBug and shows one reused BugReporter dialog.
 * showMessage stays true while either kind of dialog is open, and callers can read it through
 * ShowMessage.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Valdezo.Utils.Debug
{

	/// <summary>
	/// This class provide methods , properties to use in debugging
	/// </summary>
	public class MDebug
	{

		public enum Output		{
			MessageBox , 
			File ,
			All
		}

		public enum Level 
		{
			Red=0,
			Yellow=1 ,
			Green=2 
		}
		

        
        /// <summary>
        /// Logging and message boxes are both off until a caller turns them on.
        /// </summary>
        public static bool isActive = false ;
        public static bool NoteMessage = false;
		static BugReporter bugDialog;
		internal static bool showMessage = false;
            internal static bool SendBug = false ; 
		/// <summary>
		/// The target used by the shorter Log overloads.
		/// </summary>
		public static Output outputLevel = Output.File ;         
		static string FileName = @"C:\ValdezoDebug.log";
		
		public static bool IsActive
		{
			get{
				return isActive;
			}
			set{
				isActive = value ;
			}
		}         
        
        public static bool MessageActive
        {
            get{
                return NoteMessage;
            }
            set{
                NoteMessage = value;
            }
        }

		public static void Log ( string errormessage )
		{
            Log(errormessage, Level.Green);
		}
			
        public static void Log ( string errormessage , Level criticality )
        {
            Log(errormessage, criticality, outputLevel);
        }

        public static void Log(string s, Level l, Output op)
        {
            if (!IsActive)
                return;
            try{
                if (op != Output.File)
                    MessageShow(s, l);
                if (op != Output.MessageBox)
                    WriteFile(s, l);
            }
            catch (Exception ee)
            {
                // Any failure while showing or writing is reported as a stack trace in a message
                // box instead of being thrown.
                MessageBox.Show(ee.StackTrace);
            }
        }

		
		public static bool ShowMessage
		{
			get{
				return showMessage;
			}
		}



            public static void SendError(string s, Level l)
            {
                if (!SendBug)
                    return;
                showMessage = true;
                if (bugDialog == null)
                {
                    bugDialog = new BugReporter();
                }
                string message = "( Error Level = " + l.ToString() + ") Error Message : \n " + s;
                // The dialog is shown only when SameBug returns false for this text.
                if (!bugDialog.SameBug(message))
                {
                    bugDialog.SetErrorText(message);
                    bugDialog.ShowDialog();
                }
                showMessage = false;
            }

        public static void MessageShow(string s, Level l)
        {
            if (!NoteMessage)
                return;
            showMessage = true ;
            MessageBox.Show(l + " : " + s, "ValdezoChart-Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            showMessage = false;
        }
					
		public static void WriteFile( string s , Level l)
		{
			CreateFile();
			StreamWriter sw = File.AppendText(FileName);
			// Each entry is one tab-separated line with time, level and message.
			sw.Write("\t"+DateTime.Now +"\t");
			sw.Write("\t"+ l+"\t");
			sw.Write("\t" +s);
			sw.WriteLine();			
			sw.Close();			
		}
					
		static void CreateFile()
		{
			if(!File.Exists(FileName))
			{
				// File.Create returns an open stream, which is closed at once so AppendText can
				// open the file.
				File.Create(FileName).Close();
			}
		}
					
		/// <summary>
		/// Deletes the path it is given, which need not be the log file.
		/// </summary>
		public static void DeleteLog(string delfile)
		{
			File.Delete(delfile);
		}

		
  	}
}
