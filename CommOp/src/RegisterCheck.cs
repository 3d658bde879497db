using System;
using System.Globalization;
using System.IO;

namespace CommOp
{
    /// <summary>
    /// 注册检查: the first run and the registration key, kept in a small local record
    /// (line 1: first run, line 2: the accepted key).
    /// </summary>
    public static class RegisterCheck
    {
        /// <summary>
        /// Days the program runs without a key, counted from the recorded first run.
        /// </summary>
        public const int EvaluationDays = 30;

        public static string RecordFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CommOp", "CommOp.reg");

        /// <summary>
        /// Records the first run (once) and reports the install.
        /// </summary>
        public static void Install()
        {
            if (File.Exists(RecordFile))
                return;

            Directory.CreateDirectory(Path.GetDirectoryName(RecordFile));
            File.WriteAllText(RecordFile, DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
            ProductInfo.Install();
        }

        /// <summary>
        /// True only for a stored key that the licence server accepts.
        /// </summary>
        public static bool CheckFullRegistration()
        {
            string[] lines = ReadRecord();
            if (lines.Length < 2 || lines[1].Trim().Length == 0)
                return false;

            return ProductInfo.IsCorrect(lines[1].Trim());
        }

        /// <summary>
        /// True while the evaluation period since the first run lasts.
        /// </summary>
        public static bool CheckExpiration()
        {
            return DaysLeft() > 0;
        }

        public static int DaysLeft()
        {
            string[] lines = ReadRecord();
            DateTime firstRun;
            if (lines.Length == 0 || !DateTime.TryParse(lines[0], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out firstRun))
                return 0;

            double left = (firstRun.AddDays(EvaluationDays) - DateTime.Now).TotalDays;
            return left <= 0 ? 0 : (int)Math.Ceiling(left);
        }

        /// <summary>
        /// Stores the key only when ProductInfo.IsCorrect accepts it.
        /// </summary>
        public static bool Register(string key)
        {
            if (!ProductInfo.IsCorrect(key))
                return false;

            string[] lines = ReadRecord();
            string firstRun = lines.Length > 0 ? lines[0] : DateTime.Now.ToString("o", CultureInfo.InvariantCulture);
            Directory.CreateDirectory(Path.GetDirectoryName(RecordFile));
            File.WriteAllLines(RecordFile, new[] { firstRun, key });
            return true;
        }

        private static string[] ReadRecord()
        {
            return File.Exists(RecordFile) ? File.ReadAllLines(RecordFile) : new string[0];
        }
    }
}
