/*
 * Runs a Set8DigitalOutputs window as the application's main form on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace Set8DigitalOutputs
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Set8DigitalOutputs());
        }
    }
}
