using System;
using Evsaria;

namespace CryptoExample
{
    /// <summary>
    /// Plays the database server that loads the stored procedures: calls Encrypt or Decrypt with
    /// the text given and prints what comes back in the out parameter.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 2 || (args[0] != "encrypt" && args[0] != "decrypt"))
            {
                Console.Error.WriteLine("usage: CryptoExample encrypt <text> | decrypt <cipher>");
                return 2;
            }

            string result;
            if (args[0] == "encrypt")
                CryptoEngine.Encrypt(args[1], out result);
            else
                CryptoEngine.Decrypt(args[1], out result);
            Console.WriteLine(result);
            return 0;
        }
    }
}
