/*
 * Gathers Win32 message, command and flag constants, sequential-layout types and P/Invoke
 * declarations from User32, Shell32 and Kernel32 for finding windows, placing them, sending
 * messages to them and managing tray icons. Most members are plain extern declarations.
 * GetWindowRect is the only managed wrapper, and ManagedWindowPlacement fills in its own length
 * field. Because the sequential-layout types are handed to native code, their field order must
 * match the native structures.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace ELM.AdvisorClient.Win32Support
{
    public class PELVAVIOWin32Support
    {
        /// <summary>
        /// Same value as IntPtr.Zero, for calls that take a null handle.
        /// </summary>
        public static IntPtr ZERO_INT_PTR = new IntPtr(0);
        /// <summary>
        /// Passed as hWndInsertAfter to SetWindowPos, it places the window above all non-topmost
        /// windows.
        /// </summary>
        public static IntPtr HWND_TOPMOST = new IntPtr(-1);

        public const int WM_SETCURSOR      = 0x0020;
        public const int WM_HELP           = 0x0053;
        public const int WM_NCHITTEST      = 0x0084;
        public const int WM_NCACTIVATE     = 0x0086;
        public const int WM_GETDLGCODE     = 0x0087;
        public const int WM_KEYDOWN        = 0x0100;
        public const int WM_KEYUP          = 0x0101;
        public const int WM_CHAR           = 0x0102;
        public const int WM_SYSCOMMAND     = 0x0112;
        public const int WM_MOUSEMOVE      = 0x0200;
        public const int WM_LBUTTONDOWN    = 0x0201;
        public const int WM_RBUTTONDOWN    = 0x0204;
        public const int WM_USER           = 0x0400;

        /// <summary>
        /// These are offsets from WM_USER, for example NIN_BALLOONSHOW is 0x400 + 2 = 0x402,
        /// delivered through the tray icon's callback message.
        /// </summary>
        public const int NIN_BALLOONSHOW   = WM_USER + 2;
        public const int NIN_BALLOONHIDE   = WM_USER + 3;
        public const int NIN_BALLOONTIMEOUT= WM_USER + 4;
        public const int NIN_BALLOONUSERCLICK = WM_USER + 5;

        /// <summary>
        /// Sent as the wParam of WM_SYSCOMMAND.
        /// </summary>
        public const int SC_CLOSE = 0xF060;

        public const int SW_SHOWNORMAL     = 1;
        public const int SW_SHOWMINIMIZED  = 2;
        public const int SW_SHOWMAXIMIZED  = 3;
        public const int SW_RESTORE        = 9;
        /// <summary>
        /// This is a flag for ManagedWindowPlacement.flags, not a show command, even though its
        /// value matches SW_SHOWMINIMIZED.
        /// </summary>
        public const int WPF_RESTORETOMAXIMIZED = 2;

        public const uint SWP_NOSIZE  = 0x0001;

        /// <summary>
        /// Each char's code equals the virtual-key code, for example ' ' is 0x20 (space), '!' is
        /// 0x21 (page up) and '&amp;' is 0x26 (up arrow).
        /// </summary>
        public const char VK_SPACE = ' ';
        public const char VK_PRIOR = '!';
        public const char VK_NEXT  = '"';
        public const char VK_UP    = '&';
        public const char VK_RIGHT = '\'';
        public const char VK_DOWN  = '(';

        /// <summary>
        /// As a class, it is marshaled by reference; the parameterless constructor lets the
        /// marshaler create it for output.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)] 
        public class ManagedPt
        {
            public int x;
            public int y;

            public ManagedPt() {}
            public ManagedPt(int x, int y)
            { 
                this.x = x;
                this.y = y;
            }
        }

        /// <summary>
        /// The fields match RECT's left, top, right and bottom, so x and y are the left and top
        /// edges, not a size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)] 
        public class ManagedRect
        {
            public int x;
            public int y;
            public int right;
            public int bottom;

            public ManagedRect() {}
            public ManagedRect(int x, int y, int right, int bottom) 
            { 
                this.x = x;
                this.y = y;
                this.right = right;
                this.bottom = bottom;
            }
        }

        [StructLayout(LayoutKind.Sequential)] 
        public class ManagedWindowPlacement
        {
	        public uint length;
	        public uint flags;
            public uint showCmd;
            public ManagedPt minPosition;
            public ManagedPt maxPosition;
            public ManagedRect normalPosition;

	        /// <summary>
	        /// GetWindowPlacement requires length to equal the structure's size, so the constructor
	        /// sets it from the marshaled size of this object.
	        /// </summary>
	        public ManagedWindowPlacement()
	        {
		        length = (uint) Marshal.SizeOf(this);
	        }
        }

        /// <summary>
        /// System.Drawing.Point has two int fields, so its layout matches POINT.
        /// </summary>
        [DllImport("User32.dll") ]
        public extern static int GetCursorPos(ref Point point);

        [DllImport("User32.dll", EntryPoint = "GetWindowRect") ]
        private extern static int GetWindowRectNative(IntPtr hWnd, [In, Out] ManagedRect rect);

        /// <summary>
        /// The ref is only for the caller's convenience; the object itself is passed and [In, Out]
        /// copies the native result back into its fields, so rect must not be null.
        /// </summary>
        public static int GetWindowRect(IntPtr hWnd, ref ManagedRect rect)
        {
            return GetWindowRectNative(hWnd, rect);
        }

        [DllImport("User32.dll") ]
        public extern static IntPtr GetParent(IntPtr hWnd);

        [DllImport("User32.dll", SetLastError = true) ]
        public extern static uint ShowWindow(IntPtr hWnd, int showCommand);

        [DllImport("User32.dll") ]
        public extern static int GetWindowThreadProcessId(IntPtr hWnd, out int lpwdProcessID);
 
        /// <summary>
        /// Returning false from the callback stops EnumWindows early; the delegate must stay
        /// referenced until EnumWindows returns.
        /// </summary>
        public delegate bool CallBack(IntPtr hWnd, ref int lParam);

        [DllImport("User32.dll") ] 
        public extern static int EnumWindows(CallBack x, int y);

        /// <summary>
        /// maxCount must not exceed the StringBuilder's capacity, or the native call may write past
        /// the buffer.
        /// </summary>
        [DllImport("User32.dll") ] 
        public extern static int GetClassName(IntPtr hWnd, StringBuilder className, int maxCount);

        [DllImport("User32.dll") ] 
        public extern static void GetWindowText(IntPtr hWnd, StringBuilder s, int nMaxCount);

        /// <summary>
        /// SetLastError = true lets Marshal.GetLastWin32Error report this call's error code.
        /// </summary>
        [DllImport("User32.dll", SetLastError = true) ] 
        public extern static uint SendMessage(IntPtr hWnd, int nMsg, int nWParam, int nLParam);

        /// <summary>
        /// Passing null for either argument matches any class name or any window title.
        /// </summary>
        [DllImport("User32", SetLastError = false) ] 
        public extern static uint FindWindow(string className, string windowName);

        /// <summary>
        /// The thread id can come from the return value of GetWindowThreadProcessId.
        /// </summary>
        [DllImport("User32.dll", SetLastError = true) ] 
        public extern static uint PostThreadMessage(int nThreadId, int nMsg, int nWParam, int nLParam);

        [DllImport("User32.dll", SetLastError = true) ] 
        public extern static uint SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// When uFlags includes SWP_NOSIZE, cx and cy are ignored.
        /// </summary>
        [DllImport("User32.dll", SetLastError = true) ] 
        public extern static uint SetWindowPos(
            IntPtr hWnd,             // window handle
            IntPtr hWndInsertAfter,  // placement-order handle
            int X,                   // horizontal position
            int Y,                   // vertical position
            int cx,                  // width
            int cy,                  // height
            uint uFlags);            // window-positioning options

        [DllImport("User32.dll", SetLastError = true) ] 
        public extern static uint GetWindowPlacement (
            IntPtr hWnd,
            [In, Out] ManagedWindowPlacement lpwndpl
            );

        /// <summary>
        /// The values follow the NIM_ADD to NIM_SETVERSION commands in order.
        /// </summary>
        public enum NotifyCommand : int
        {
            Add = 0,
            Modify = 1,
            Delete = 2,
            SetFocus = 3,
            SetVersion = 4
        }

        /// <summary>
        /// These are bit flags combined with OR, for example Message | Icon | Tip gives 7.
        /// </summary>
        public enum NotifyFlags : int
        {
            Message = 1,
            Icon = 2,
            Tip = 4,
            State = 8,
            Info = 16,
            Guid = 32
        }

        /// <summary>
        /// cbSize must hold the marshaled size before the call, and each ByValTStr field is a fixed
        /// inline buffer of SizeConst characters, so longer text is cut off.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NotifyIconData
        {
            public uint cbSize;
            public IntPtr hWnd;
            public uint uID;
            public NotifyFlags uFlags;
            public uint uCallbackMessage;
            public IntPtr hIcon;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szTip;
            public uint dwState;
            public uint dwStateMask;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string szInfo;
            /// <summary>
            /// A single field that holds either the balloon timeout or the version, depending on
            /// the command.
            /// </summary>
            public uint uTimeoutOrVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string szInfoTitle;
            public uint dwInfoFlags;
        }

        [DllImport("shell32.dll")]
        public static extern int Shell_NotifyIcon(
            NotifyCommand cmd,
            ref NotifyIconData data);

        [DllImport("Kernel32.dll") ] 
        public extern static uint GetCurrentThreadId();

        [DllImport("Kernel32.dll") ] 
        public extern static int GetLastError();

        [DllImport("Kernel32.dll") ] 
        public extern static void SetLastError(int nErrorCode);

        /// <summary>
        /// A nonzero return from the callback continues the enumeration, and zero stops it.
        /// </summary>
        public delegate int EnumThreadWndProc(IntPtr hWnd, uint lParam);

        [DllImport("User32.dll") ] 
        public extern static int EnumThreadWindows(uint threadId, EnumThreadWndProc callback, uint param);
    }
}
