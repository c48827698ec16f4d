// Stand-in for the VSTO runtime (which can't be had here): the host item that a document-level
// customization's sheet class derives from, forwarding to the stand-in sheet of the opened document,
// and the start sequence that opens the document and starts the customization.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using ExcelInterop = Microsoft.Office.Interop.Excel;

namespace Microsoft.Office.Tools.Excel
{
    /// <summary>
    /// A document's data cache. The stand-in document caches no data, so DataHost is null.
    /// </summary>
    public interface ICachedDataHost
    {
        bool IsCacheInitialized { get; }
        void FillCachedData(object hostItem);
        void StartCaching(object hostItem, string memberName);
        void StopCaching(object hostItem, string memberName);
        bool IsCached(object hostItem, string memberName);
        bool NeedsFill(object hostItem, string memberName);
    }

    public class Worksheet : ISupportInitialize
    {
        private ExcelInterop.Worksheet sheet;
        internal IDictionary<string, string> anchors;

        public Worksheet(string primaryCookie, string identifier)
        {
            Controls = new List<Control>();
            BindingContext = new BindingContext();
        }

        public event EventHandler Startup;

        public event EventHandler Shutdown;

        /// <summary>
        /// The controls on this sheet, in the order they were created.
        /// </summary>
        public IList<Control> Controls { get; private set; }

        public BindingContext BindingContext { get; set; }

        public ICachedDataHost DataHost { get { return null; } }

        public object ItemProvider { get { return null; } }

        public object HostContext { get { return null; } }

        public ExcelInterop.Application Application { get { return sheet.Application; } }

        public ExcelInterop.Range Cells { get { return sheet.Cells; } }

        public ExcelInterop.Range Rows { get { return sheet.Rows; } }

        public ExcelInterop.Range get_Range(object Cell1, object Cell2)
        {
            return sheet.get_Range(Cell1, Cell2);
        }

        public object ChartObjects(object Index)
        {
            return sheet.ChartObjects(Index);
        }

        public bool ProtectContents { get { return sheet.ProtectContents; } }

        public bool ProtectDrawingObjects { get { return sheet.ProtectDrawingObjects; } }

        public bool ProtectScenarios { get { return sheet.ProtectScenarios; } }

        public bool ProtectionMode { get { return sheet.ProtectionMode; } }

        public ExcelInterop.Protection Protection { get { return sheet.Protection; } }

        public void Protect(object Password, object DrawingObjects = null, object Contents = null,
            object Scenarios = null, object UserInterfaceOnly = null, object AllowFormattingCells = null,
            object AllowFormattingColumns = null, object AllowFormattingRows = null,
            object AllowInsertingColumns = null, object AllowInsertingRows = null,
            object AllowInsertingHyperlinks = null, object AllowDeletingColumns = null,
            object AllowDeletingRows = null, object AllowSorting = null, object AllowFiltering = null,
            object AllowUsingPivotTables = null)
        {
            sheet.Protect(Password, DrawingObjects, Contents, Scenarios, UserInterfaceOnly, AllowFormattingCells,
                AllowFormattingColumns, AllowFormattingRows, AllowInsertingColumns, AllowInsertingRows,
                AllowInsertingHyperlinks, AllowDeletingColumns, AllowDeletingRows, AllowSorting, AllowFiltering,
                AllowUsingPivotTables);
        }

        public void Unprotect(object Password)
        {
            sheet.Unprotect(Password);
        }

        protected virtual void Initialize() { }

        protected virtual void InitializeDataBindings() { }

        protected virtual void FinishInitialization() { }

        protected void OnStartup()
        {
            if (Startup != null) Startup(this, EventArgs.Empty);
        }

        public void BeginInit() { }

        public void EndInit() { }

        /// <summary>
        /// The start sequence: opens the workbook document (its file names the customization
        /// assembly and each control's anchor cell; the cells come from the CSV file, or none),
        /// creates the host item marked StartupObject(1), and runs Initialize,
        /// InitializeDataBindings and FinishInitialization, which raises Startup.
        /// </summary>
        public static Worksheet Open(string documentFile, string csvFile)
        {
            string assemblyName = null;
            Dictionary<string, string> anchors = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(documentFile))
            {
                string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length != 2 || words[0].StartsWith("#")) continue;
                if (words[0] == "assembly") assemblyName = words[1];
                else anchors[words[0]] = words[1];
            }
            Type startupType = Assembly.Load(assemblyName).GetTypes().First(type =>
                type.GetCustomAttributes(typeof(StartupObjectAttribute), false).Any(a => ((StartupObjectAttribute)a).Index == 1));
            Worksheet hostItem = (Worksheet)Activator.CreateInstance(startupType);
            hostItem.sheet = csvFile == null ? new ExcelInterop.Worksheet() : ExcelInterop.Worksheet.OpenCsv(csvFile);
            hostItem.anchors = anchors;
            hostItem.Initialize();
            hostItem.InitializeDataBindings();
            hostItem.FinishInitialization();
            return hostItem;
        }

        /// <summary>
        /// Closes the document: raises Shutdown.
        /// </summary>
        public void Close()
        {
            if (Shutdown != null) Shutdown(this, EventArgs.Empty);
        }
    }
}
