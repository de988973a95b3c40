/*
 * Writes a line of text to the console and places a colored [PASSED] or [FAILED] tag near the
 * right edge, using Win32 console calls through P/Invoke. The constructor takes the standard
 * output handle and saves the current text attributes. Each Write reads the buffer width, writes
 * the text, moves the cursor to ten columns from the right on the row where the text began, and
 * prints the tag in bright green or red. It then restores the saved attributes.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace ELM.WebViewer.Utilities
{
    public class ConsoleTrace
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError=true, CallingConvention=CallingConvention.StdCall)]
        static extern int GetStdHandle(int nStdHandle);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError=true, CallingConvention=CallingConvention.StdCall)]
        static extern int GetConsoleScreenBufferInfo(int hConsoleOutput, ref
            CONSOLE_SCREEN_BUFFER_INFO lpConsoleScreenBufferInfo);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError=true, CallingConvention=CallingConvention.StdCall)]
        static extern int SetConsoleTextAttribute(int hConsoleOutput, int wAttributes);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern int SetConsoleCursorPosition(int hConsoleOutput, COORD CursorPosition);

        /// <summary>
        /// GetStdHandle maps this value to the process's standard output handle.
        /// </summary>
        const int STD_OUTPUT_HANDLE = -11;

        /// <summary>
        /// Flags are combined with OR into the console attribute word. Foreground uses the low four
        /// bits and Background the next four, so Green|Intensity gives 0x000A, bright green.
        /// </summary>
        public enum Foreground : int
        {
            Blue = 0x0001,
            Green = 0x0002,
            Red = 0x0004,
            Intensity = 0x0008
        }

        public enum Background : int
        {
            Blue = 0x0010,
            Green = 0x0020,
            Red = 0x0040,
            Intensity = 0x0080
        }

        public ConsoleTrace()
        {
            m_ConsoleInfo = new CONSOLE_SCREEN_BUFFER_INFO();
            m_ConsoleOutputLocation = new COORD();

            m_hConsoleHandle = GetStdHandle(STD_OUTPUT_HANDLE);

            GetConsoleScreenBufferInfo(m_hConsoleHandle, ref m_ConsoleInfo);
            
            //Save the original colors to restore later
            m_OriginalColors = m_ConsoleInfo.wAttributes;
        }

        private void TextColor(int color)
        {
            //Change the console output color
            SetConsoleTextAttribute(m_hConsoleHandle, color);
        }

        private void ResetColor()
        {
            //Reset colors back to user's original settings
            SetConsoleTextAttribute(m_hConsoleHandle, m_OriginalColors);
        }

        //Use similar to Console.Write() but with bool success parameter
        public void Write(bool bSuccess, string formatString, params object[] args)
        {
            COORD CursorPosition = new COORD();
            System.Text.StringBuilder sb = new StringBuilder();
            CONSOLE_SCREEN_BUFFER_INFO ConsoleInfo = new CONSOLE_SCREEN_BUFFER_INFO();

            GetConsoleScreenBufferInfo(m_hConsoleHandle, ref ConsoleInfo);

            //Calculate padding so that passfail status appears at
            //the far right edge
            CursorPosition.X = (Int16)(ConsoleInfo.dwSize.X - 10);
            // Row and width are read before the text is written, so the tag goes on the row where
            // the text started. With an 80-column buffer X is 70, leaving room for the eight
            // characters of "[PASSED]". Text longer than 70 columns on that row is overwritten by
            // the tag.
            CursorPosition.Y = ConsoleInfo.dwCursorPosition.Y;

            // Formats exactly as Console.Write would, so a placeholder with no matching argument
            // throws FormatException before anything is written.
            sb.AppendFormat(formatString, args);

            Console.Write(sb);

            //Set the cursor position after the string output
            SetConsoleCursorPosition(m_hConsoleHandle, CursorPosition);

            string sPassFail = bSuccess ? "PASSED" : "FAILED";

            //Set the color for success or failure
            int nColor = bSuccess ? (int)Foreground.Green : (int)Foreground.Red;

            // Green gives 0x2|0x8 = 0xA and red gives 0x4|0x8 = 0xC. The background bits are zero,
            // so the tag's background is black until the reset.
            nColor |= (int)Foreground.Intensity;  //Make it bold

            Console.Write("[");
            
            TextColor(nColor);

            Console.Write(sPassFail);

            // Restores the colors saved at construction, not whatever was set just before this
            // call.
            ResetColor();

            // The newline ends the row, so the next Write begins on a fresh line.
            Console.Write("]\n");
        }

        // Types used by the API
        [StructLayout(LayoutKind.Sequential)]
        public struct SMALL_RECT
        {
            private Int16 Left;
            private Int16 Top;
            private Int16 Right;
            private Int16 Bottom;
        };

        public struct COORD
        {
            public Int16 X;
            public Int16 Y;
        };

        // Structure used internally for tracking the console data
        [StructLayout(LayoutKind.Sequential)]
        public struct CONSOLE_SCREEN_BUFFER_INFO
        {
            public COORD dwSize;
            public COORD dwCursorPosition;
            public int wAttributes;
            public SMALL_RECT srWindow;
            public COORD dwMaximumWindowSize;
        };

        //Private members
        private int m_hConsoleHandle;
        private COORD m_ConsoleOutputLocation;
        private CONSOLE_SCREEN_BUFFER_INFO m_ConsoleInfo;
        /// <summary>
        /// Captured once in the constructor. Every ResetColor call returns to this value.
        /// </summary>
        private int m_OriginalColors;

    }//ConsoleTrace()
}
