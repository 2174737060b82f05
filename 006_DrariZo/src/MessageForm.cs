/*
 * Lets a later launch wake the running instance. The constructor creates a hidden, zero-sized
 * native window with a fixed caption. The static sender finds a top-level window by that caption
 * and sends it WM_SHOWME. WndProc on the receiving side then calls OnShowMainPageRequested.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DrariZo
{    
    public class MessageForm : NativeWindow
    {
        public const int WM_SHOWME = 0x8001;
        private const string WINDOW_NAME = "TsmaMessageWindow";

        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string? lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        public Action OnShowMainPageRequested = delegate { };

        public MessageForm()
        {            
            CreateHandle(new CreateParams()
            {
                Caption = WINDOW_NAME,
                X = 0,
                Y = 0,
                Height = 0,
                Width = 0,
                Style = 0x00800000
            });
        }

        public static void SendShowMainPageRequestToOtherInstance()
        {
            // A null class name matches by caption only. If no such window exists, nothing is
            // sent; otherwise SendMessage blocks until the receiver has handled the message.
            var messageWindow = FindWindow(null, WINDOW_NAME);
            if (messageWindow != IntPtr.Zero)
            {
                SendMessage(messageWindow, WM_SHOWME, IntPtr.Zero, IntPtr.Zero);
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_SHOWME)
            {
                LANNELIO.Logger.Log("Open main page requested from other instance.", LANNELIO.ELogType.info);
                OnShowMainPageRequested();
            }

            base.WndProc(ref m);
        }
    }
}
