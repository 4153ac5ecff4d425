/*
 * Closes a target application at startup. It sends a close request to a top-level window found by
 * its exact title, then kills every process matching a given name, and then every process matching
 * that name with ".vshost" removed. Load reads a flag file beside the executable, and the
 * diagnostic message boxes appear only when that file's whole content is "1". Shown does the work,
 * waits three seconds and closes the form, which starts minimized with no control box. Errors from
 * the window lookup and from killing processes are swallowed.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;

namespace ProcessEnd
{
    public partial class Form1 : Form
    {
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern IntPtr FindWindow(String lpClassName, String lpWindowName);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, Int32 wParam, Int32 lParam);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, UInt32 Msg, Int32 wParam, Int32 lParam);
        
        /// <summary>
        /// Load sets this before Shown fires, so every diagnostic box in the later steps depends on
        /// it.
        /// </summary>
        bool BMSG = false;
        String _winTitle = String.Empty;
        String _exe = String.Empty;
        String _killProductName = String.Empty;
        public Form1()
        {
            InitializeComponent();
            // No window title is kept here, so KillProgram() skips the window lookup and only
            // processes are matched.
            _killProductName = "LawXml.vshost";

        }


        public Form1(string[] args)
        {
            InitializeComponent();
            // This needs at least two entries; Program checks the count before calling this
            // constructor.
            _winTitle = args[0];
            _killProductName = args[1];
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            
            String sOut = readFile(System.Windows.Forms.Application.StartupPath + "\\pendmsg.txt");
            // The comparison is exact, so "1" followed by a newline or a space leaves messages
            // off.
            if (sOut.Equals("1")) BMSG = true;
        }

        private void Form1_Shown(object sender, EventArgs e)
        {

            String sOut = String.Format("_winTitle={0} , _killProductName={1}", _winTitle, _killProductName);

            if (BMSG) MessageBox.Show(sOut, "0");
            KillProgram();
            // Processes end only after the window close was requested; without a command-line
            // title, no window is looked up.
            KillProgram(_killProductName);
            // For example, "X.vshost" gives a second pass on "X"; a name without that suffix is
            // searched again unchanged.
            KillProgram(_killProductName.Replace(".vshost", ""));
            // This pause blocks the UI thread before the form closes and the process exits.
            System.Threading.Thread.Sleep(3000);
            Close();
            
        }

        public  void KillProgram()
        {
            UInt32 WM_CLOSE = 0x10;

            try
            {
               
                
                IntPtr pWindowHandle = _winTitle == String.Empty ? IntPtr.Zero : FindWindow(null, _winTitle);

                // A zero handle means no title was given or no top-level window with that exact title was found.
                if (pWindowHandle != IntPtr.Zero)
                {
                    if (BMSG) MessageBox.Show("FindWindow=", "FindWindow");
                    // WM_CLOSE only asks the window to close; the target may prompt or refuse,
                    // which is why the process kill follows; posting it waits for neither.
                    PostMessage(pWindowHandle, WM_CLOSE, 0, 0);
                }
                else
                {
                    if (BMSG) MessageBox.Show("Not FindWindow=", "FindWindow");
                }
            }
            catch
            { }
        }

        public void KillProgram(string killProductName ) 
        {
           
            try
            {
               

                // If nothing matches, the array is empty and the loop does nothing.
                System.Diagnostics.Process[] ps = System.Diagnostics.Process.GetProcessesByName(killProductName);

                
                foreach (System.Diagnostics.Process p in ps)
                {
                    
                    if (BMSG) MessageBox.Show("p.ProcessName=" + p.ProcessName, "p.name");  
                    // The inner catch keeps one failed kill, such as a process that has already
                    // exited, from stopping the rest.
                    try
                    {
                        
                        if (BMSG) MessageBox.Show("p.ProcessName=" + p.ProcessName, "kill");
                        p.Kill();
                        if (BMSG) MessageBox.Show("p.ProcessName=" + p.ProcessName, "kill-success");
                    }
                    catch
                    {

                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// The method returns the whole file text, or an empty string when the file is absent, so
        /// Load never compares against null.
        /// </summary>
        public string readFile(String filename)
        {
            if (System.IO.File.Exists(filename) == true)
            {
                StreamReader sr = new StreamReader(filename,
                Encoding.Default);

                String line = sr.ReadToEnd();
                sr.Close();
                return line;
            }
            else
                return "";
        }

    }
}
