// Stand-in for the VSTO runtime (which can't be had here): the Windows Forms controls that a
// worksheet hosts. Each registers with its worksheet; a checkbox knows the cell it is anchored at.
using System;
using ExcelInterop = Microsoft.Office.Interop.Excel;

namespace Microsoft.Office.Tools.Excel.Controls
{
    public class CheckBox : System.Windows.Forms.CheckBox
    {
        private readonly Worksheet worksheet;
        private readonly string identifier;

        public CheckBox(object itemProvider, object hostContext, string primaryCookie, string containerCookie,
            object container, string identifier)
        {
            worksheet = (Worksheet)container;
            this.identifier = identifier;
            Name = identifier;
            worksheet.Controls.Add(this);
        }

        /// <summary>
        /// The cell that the workbook document anchors this control at.
        /// </summary>
        public ExcelInterop.Range TopLeftCell
        {
            get { return worksheet.get_Range(worksheet.anchors[identifier], Type.Missing); }
        }
    }

    public class ComboBox : System.Windows.Forms.ComboBox
    {
        public ComboBox(object itemProvider, object hostContext, string primaryCookie, string containerCookie,
            object container, string identifier)
        {
            Name = identifier;
            ((Worksheet)container).Controls.Add(this);
        }
    }

    public class Button : System.Windows.Forms.Button
    {
        public Button(object itemProvider, object hostContext, string primaryCookie, string containerCookie,
            object container, string identifier)
        {
            Name = identifier;
            ((Worksheet)container).Controls.Add(this);
        }
    }
}
