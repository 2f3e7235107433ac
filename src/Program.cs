/*
 * Creates a BlunderTime game, runs it, and disposes it once Run returns.
 */
using System;

namespace BlunderTimeCrossPlatform
{
    public static class Program
    {

        [STAThread]
        static void Main()
        {
            using (var game = new BlunderTime())
                game.Run();
        }
    }
}
