using System;

namespace BinaryClock
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // This runs the message loop until Form1 is closed or disposed.
            System.Windows.Forms.Application.Run(new Form1());
        }
    }
}
