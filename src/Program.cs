/*
 * Runs the form only when arguments are given. If the first argument equals a fixed literal, the
 * parameterless form runs. Otherwise at least two arguments are needed: the window title, then the
 * process name.
 */
using System;
using System.Windows.Forms;

namespace ProcessEnd
{
    static class Program
    {
        /// <summary>
        /// 해당 응용 프로그램의 주 진입점입니다.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (args.Length == 0)
            {
                MessageBox.Show("잘못된 접근입니다.");
            }
            else
            {

                if (args[0] == "test1360")
                {
                    Application.Run(new Form1());
                }
                else
                {

                    // With exactly one argument that is not the literal, only the message is shown
                    // and no form runs.
                    if (args.Length < 2)
                    {
                        MessageBox.Show("잘못된 접근입니다.");
                      
                    }

                    if (args.Length >= 2)
                    {
                        Application.Run(new Form1(args));
                    }

                }
            }
        }
    }
}
