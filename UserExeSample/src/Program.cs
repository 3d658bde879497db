/*
 * Reads one comma-separated line from standard input and replies according to its first field:
 * "DataReceived" echoes the second field, while "Start", "Resume" and "Pause" print that command
 * name as uppercase hex bytes. Any exception, such as null input or a missing second field, is
 * swallowed and the program exits with no output.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;

namespace UserExeSample
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {

                 string readMessage = Console.ReadLine();
 
                 // Split without options keeps empty fields, so "DataReceived," yields an empty
                 // second field.
                 string[] fields = readMessage.Split(',');

                if (fields[0] == "DataReceived")
                {

                    // Input "DataReceived" without a comma throws here, and the empty catch hides
                    // it.
                    Console.WriteLine(fields[1]);

                }

                 if (fields[0] == "Start")
                 {
                    
                     Console.WriteLine(ascii_to_hex("Start"));
                 }
                 if (fields[0] == "Resume")
                 {
                   
                     Console.WriteLine(ascii_to_hex("Resume"));
                 }
                 if (fields[0] == "Pause")
                 {
                     Console.WriteLine(ascii_to_hex("Pause"));
                 }
                 if (fields[0] == "Loop")
                 {
        
                 }

 
             }
             catch
             {
             }
        }

        private static string ascii_to_hex(string str)
        {
            StringBuilder sb = new StringBuilder();

            // ISO-8859-1 gives one byte per character, so "Pause" becomes "50 61 75 73 65 " with a
            // trailing space.
            System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("iso-8859-1");
            byte[] bytes = encoding.GetBytes(str);
            foreach (byte b in bytes)
                sb.AppendFormat("{0:X2} ", b);
            return sb.ToString();
        }

        private static string hex_to_ascii(string str)
        {
 
            ArrayList buf = new ArrayList();
            //37 37 37 0D 0A
            string[] tokens = str.Split(new char[] { ' ' },
            StringSplitOptions.RemoveEmptyEntries);
            foreach (string token in tokens)
            {
                // Each token is parsed as base 16, so a token that is not hex or exceeds FF
                // throws.
                buf.Add(Convert.ToByte(token, 16));
            }

            System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("iso-8859-1");

            byte[] bufarray = (byte[])buf.ToArray(typeof(byte));

            // Reverses ascii_to_hex, so "41 42" returns "AB".
            return encoding.GetString(bufarray, 0, bufarray.Length);
        }
    }
}
