using System;
using System.Data.SqlTypes;
using SqlCustomFunctions;

namespace Example
{
    /// <summary>
    /// Stands in for SQL Server, which is not run here: calls the four functions on each argument
    /// and prints each call as T-SQL would show it.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                if (arg.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                {
                    byte[] bytes = FromHex(arg.Substring(2));
                    Console.WriteLine("ipBIN16toIPV6({0}) = '{1}'", arg, IPFunctions.ipBIN16toIPV6(bytes));
                    Console.WriteLine("ipBIN4toIPV4({0}) = '{1}'", arg, IPFunctions.ipBIN4toIPV4(bytes));
                }
                else
                {
                    SqlString ip = new SqlString(arg);
                    Console.WriteLine("ipIPV6toBIN16('{0}') = {1}", arg, ToHex(IPFunctions.ipIPV6toBIN16(ip)));
                    Console.WriteLine("ipIPV4toBIN4('{0}') = {1}", arg, ToHex(IPFunctions.ipIPV4toBIN4(ip)));
                }
            }
        }

        private static byte[] FromHex(string hex)
        {
            if (hex.Length % 2 == 1)
            {
                hex = "0" + hex;
            }
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            }
            return bytes;
        }

        private static string ToHex(byte[] bytes)
        {
            return "0x" + BitConverter.ToString(bytes).Replace("-", "");
        }
    }
}
