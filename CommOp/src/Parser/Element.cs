using System;
using System.Collections.Generic;
using System.Globalization;

namespace CommOp.Parser
{
    /// <summary>
    /// A counter that an expression names by its operator; Update steps it from From towards To
    /// and wraps back to From.
    /// </summary>
    internal static class Counter
    {
        public static int Step(int value, int from, int to, int step)
        {
            int next = to >= from ? value + step : value - step;
            bool passed = to >= from ? (next > to || next < from) : (next < to || next > from);
            return passed ? from : next;
        }
    }

    public static class IncreaseOperator
    {
        public const string Token = "++";
        public static int From = 0;
        public static int To = 255;
        public static int Step = 1;
        public static int Value = 0;
    }

    public static class DecreaseOperator
    {
        public const string Token = "--";
        public static int From = 255;
        public static int To = 0;
        public static int Step = 1;
        public static int Value = 255;
    }

    /// <summary>
    /// A byte expression: numbers in hex or decimal split by white space, where "++" and "--"
    /// stand for the current values of the two counters.
    /// </summary>
    public class Element
    {
        private readonly List<string> mTokens = new List<string>();
        private bool mIsHex;

        /// <summary>
        /// Throws a FormatException on a token that is neither a byte nor an operator.
        /// </summary>
        public void Parse(string text, bool isHex)
        {
            mTokens.Clear();
            mIsHex = isHex;
            foreach (string token in Split(text))
            {
                if (token != IncreaseOperator.Token && token != DecreaseOperator.Token)
                    ParseByte(token, isHex);
                mTokens.Add(token);
            }
        }

        public byte[] GetAllData()
        {
            List<byte> data = new List<byte>();
            foreach (string token in mTokens)
            {
                if (token == IncreaseOperator.Token)
                    data.Add((byte)IncreaseOperator.Value);
                else if (token == DecreaseOperator.Token)
                    data.Add((byte)DecreaseOperator.Value);
                else
                    data.Add(ParseByte(token, mIsHex));
            }
            return data.ToArray();
        }

        public void Update()
        {
            IncreaseOperator.Value = Counter.Step(IncreaseOperator.Value, IncreaseOperator.From, IncreaseOperator.To, IncreaseOperator.Step);
            DecreaseOperator.Value = Counter.Step(DecreaseOperator.Value, DecreaseOperator.From, DecreaseOperator.To, DecreaseOperator.Step);
        }

        public void Reset()
        {
            IncreaseOperator.Value = IncreaseOperator.From;
            DecreaseOperator.Value = DecreaseOperator.From;
        }

        /// <summary>
        /// A decimal expression rewritten in hex; operators and bad tokens stay as they are.
        /// </summary>
        public static string GetHexString(string decText)
        {
            return Convert(decText, false, b => b.ToString("X2"));
        }

        /// <summary>
        /// A hex expression rewritten in decimal; operators and bad tokens stay as they are.
        /// </summary>
        public static string GetDecString(string hexText)
        {
            return Convert(hexText, true, b => b.ToString());
        }

        private static string Convert(string text, bool isHex, Func<byte, string> format)
        {
            List<string> result = new List<string>();
            foreach (string token in Split(text))
            {
                byte value;
                result.Add(TryParseByte(token, isHex, out value) ? format(value) : token);
            }
            return string.Join(" ", result);
        }

        private static string[] Split(string text)
        {
            return text.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static byte ParseByte(string token, bool isHex)
        {
            byte value;
            if (!TryParseByte(token, isHex, out value))
                throw new FormatException("Bad token: " + token);
            return value;
        }

        private static bool TryParseByte(string token, bool isHex, out byte value)
        {
            return byte.TryParse(token, isHex ? NumberStyles.HexNumber : NumberStyles.None, CultureInfo.InvariantCulture, out value);
        }
    }
}
