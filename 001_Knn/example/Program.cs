using System;
using System.Globalization;
using Excel = Microsoft.Office.Interop.Excel;

namespace Knn
{
    /// <summary>
    /// Does Excel's part for the worksheet function: opens a CSV file into a sheet, passes cell
    /// references as ranges and literals as doubles to ExcelAdapter.Knn, and prints the estimate.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 5 || args.Length % 2 == 0)
            {
                Console.Error.WriteLine("usage: KnnExample.exe data.csv K TARGET RANGE REF [RANGE REF ...]");
                return 2;
            }
            Excel.Worksheet sheet = Excel.Worksheet.OpenCsv(args[0]);
            // Knn(K, TargetRange, Array_x1, x1, ..., Array_x29, x29): unused pairs stay null.
            object[] parameters = new object[60];
            parameters[0] = Argument(sheet, args[1]);
            for (int i = 2; i < args.Length; i++)
            {
                parameters[i - 1] = i > 2 && i % 2 == 0 ? Argument(sheet, args[i]) : sheet.get_Range(args[i], Type.Missing);
            }
            object estimate = typeof(ExcelAdapter).GetMethod("Knn").Invoke(new ExcelAdapter(), parameters);
            Console.WriteLine(((double)estimate).ToString(CultureInfo.InvariantCulture));
            return 0;
        }

        private static object Argument(Excel.Worksheet sheet, string text)
        {
            object number = Excel.Worksheet.ParseText(text);
            return number is double ? number : sheet.get_Range(text, Type.Missing);
        }
    }
}
