using System;

namespace solnora
{
    class Program
    {
        // Does the COM host's part: creates MICommon as IMICommon and prints the code it returns.
        static void Main(string[] args)
        {
            IMICommon common = new MICommon();
            Console.WriteLine(common.openBrowser(args[0], args.Length > 1 ? args[1] : null));
        }
    }
}
