using System;
using System.Data.SqlTypes;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using Microsoft.SqlServer.Server;

namespace SqlCustomFunctions
{
    public static class IPFunctions
    {

        /// <summary>
        /// Convert IP address in v6 string format to little-endian binary representation.
        /// If invalid input is provided this function returns zero.
        /// </summary>
        /// <param name="IP">IP address in string format</param>
        /// <returns>binary little-endian IP address</returns>
        [Microsoft.SqlServer.Server.SqlFunction]
        public static byte[] ipIPV6toBIN16(SqlString IP)
        {
            // Zero stays the result for unparsable, non-IPv6 or null input, so callers get a
            // single zero byte back instead of an error.
            BigInteger bVal = 0;
            try
            {
                IPAddress address = null;
                if (IPAddress.TryParse(IP.ToString(), out address) && address.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    byte[] bytes = address.GetAddressBytes();

                    // GetAddressBytes gives network (big-endian) order, but BigInteger reads its
                    // array as little-endian two's complement, so the bytes are flipped first.
                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(bytes);
                    }

                    bVal = new BigInteger(bytes);
                }
            }
            catch { bVal = 0; }

            // ToByteArray returns the shortest little-endian form, so the result can be shorter
            // than 16 bytes. For example, "::" yields one zero byte.
            return bVal.ToByteArray();
        }


        /// <summary>
        /// Converts a little-endian representation of IP address into its textual representation. 
        /// If invalid input or empty string is provided this function returns empty string
        /// </summary>
        [Microsoft.SqlServer.Server.SqlFunction]
        public static SqlString ipBIN16toIPV6(byte[] IP)
        {
            SqlString val = String.Empty;
            try
            {
                // A fixed 16-byte buffer is used because IPAddress treats a 16-byte array as IPv6.
                // Null input throws here and falls through to the empty result.
                byte[] bytes = new byte[16];
                if (IP.Length > 16)
                {
                    // When the input is longer than 16 bytes, only its first (low) 16 bytes are kept.
                    Array.Copy(IP, 0, bytes, 0, 16);
                }
                else if (IP.Length < 16)
                {
                    // Shorter input is copied to the start of the buffer, and the high end is
                    // filled as BigInteger sign-extends: with 0xff when the top bit is set, else zeros.
                    Array.Copy(IP, 0, bytes, 0, IP.Length);
                    for (int i = IP.Length; i < 16 && IP.Length > 0 && IP[IP.Length - 1] >= 0x80; i++)
                    {
                        bytes[i] = 0xff;
                    }
                }
                else
                {
                    Array.Copy(IP, bytes, 16);
                }
                // The bytes are flipped back to network order, which IPAddress expects.
                if (BitConverter.IsLittleEndian)
                {
                    Array.Reverse(bytes);
                }
                val = new IPAddress(bytes).ToString();
            }
            catch { val = String.Empty; }
            return val;
        }


        /// <summary>
        /// Convert IP address in v4 string format to 4-byte big-endian binary representation.
        /// If invalid input or empty string is provided this function returns zero.
        /// </summary>
        /// <param name="IP">IP address in string format</param>
        /// <returns>binary big-endian 4-byte IP address</returns>
        [Microsoft.SqlServer.Server.SqlFunction]
        public static byte[] ipIPV4toBIN4(SqlString IP)
        {
            // Invalid input returns four zero bytes, which read back as 0.0.0.0.
            byte[] ipByteArr = new byte[4];
            try
            {
                IPAddress address = null;
                if (IPAddress.TryParse(IP.ToString(), out address) && address.AddressFamily == AddressFamily.InterNetwork)
                {
                    ipByteArr = address.GetAddressBytes();
                }
            }
            catch { ipByteArr = new byte[4]; }
            return ipByteArr;
        }

        /// <summary>
        /// Converts a binary big-endian representation of IPv4 address into its textual representation.
        /// If invalid input or empty string is provided this function returns empty string
        /// </summary>
        /// <param name="IP">IP address in big-endian binary format</param>
        /// <returns>IPv4 address in string format</returns>
        [Microsoft.SqlServer.Server.SqlFunction]
        public static SqlString ipBIN4toIPV4(byte[] IP)
        {
            SqlString val = String.Empty;
            try
            {
                byte[] bytes = new byte[4];
                if (IP.Length > 4)
                {
                    Array.Copy(IP, IP.Length - 4, bytes, 0, 4);
                }
                else if (IP.Length < 4)
                {
                    Array.Copy(IP, 0, bytes, 4 - IP.Length, IP.Length);
                }
                else
                {
                    Array.Copy(IP, bytes, 4);
                }
                val = new IPAddress(bytes).ToString();
            }
            catch { val = String.Empty; }

            return val;
        }
    }
}
