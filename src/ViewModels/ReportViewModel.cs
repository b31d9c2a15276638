/*
 * Holds the report table shown in the report view and writes it to an Excel workbook.
 * ReportService returns the table as a DataTable chosen by ReportType. The constructor binds the
 * customer report, and each ReportEventArgs from the shell rebinds it. Print reads Items and
 * ReportType as they stand, so it exports the report last shown.
 */
using Caliburn.Micro;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using SimpleCRM.Service;
using SimpleCRM.ViewDAO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;

namespace SimpleCRM.ViewModels
{
    /// <summary>
    /// Shows the report that a ReportEventArgs selects, the customer report at first, and prints
    /// the shown report to Excel.
    /// </summary>
    public class ReportViewModel : PropertyChangedBase, IHandle<ReportEventArgs>
    {
        #region Constructors

        private readonly IEventAggregator eventAggregator;
        private readonly ReportService reportService;
        public ReportViewModel(IEventAggregator _eventAggregator, ReportService _ReportService)
        {
            eventAggregator = _eventAggregator;
            eventAggregator.Subscribe(this);
            reportService = _ReportService;
            BindListDatas(ReportType.Customer);
        }

        #endregion

        #region Properties

        /// <summary>
        /// 报表名称, also the name of the printed file
        /// </summary>
        private static readonly Dictionary<ReportType, string> reportNames = new Dictionary<ReportType, string>()
        {
            { ReportType.Customer, "客户报表" },
            { ReportType.Saler, "销售员报表" },
            { ReportType.PerMonth, "月度报表" },
        };

        private ReportType reportType;

        public ReportType ReportType
        {
            get { return reportType; }
            set
            {
                reportType = value;
                NotifyOfPropertyChange(() => ReportType);
            }
        }

        /// <summary>
        /// An empty table keeps bindings and Print free of nulls. The constructor replaces it at
        /// once.
        /// </summary>
        private DataTable items = new DataTable();

        public DataTable Items
        {
            get { return items; }
            set
            {
                items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        #endregion

        #region Methods

            /// <summary>
            /// Sets the type and the table together, so the name Print looks up always belongs to
            /// the table on screen.
            /// </summary>
            private void BindListDatas(ReportType type)
            {
                ReportType = type;
                Items = reportService.GetReport(type);
            }

            public void Handle(ReportEventArgs message)
            {
                BindListDatas(message.ReportType);
            }

            /// <summary>
            /// Saves the shown report, a header row and its rows, as AAAAAA\&lt;report name&gt;.xls
            /// and opens it.
            /// </summary>
            public void Print()
            {
                // A report type missing from reportNames makes this lookup throw
                // KeyNotFoundException before any file is written.
                string reportName = reportNames[ReportType];
                HSSFWorkbook workbook = new HSSFWorkbook();
                ISheet sheet = workbook.CreateSheet(reportName);

                // Row 0 holds the column names, so data row r is written to sheet row r + 1.
                IRow header = sheet.CreateRow(0);
                for (int i = 0; i < Items.Columns.Count; i++)
                {
                    header.CreateCell(i).SetCellValue(Items.Columns[i].ColumnName);
                }
                for (int r = 0; r < Items.Rows.Count; r++)
                {
                    IRow row = sheet.CreateRow(r + 1);
                    for (int i = 0; i < Items.Columns.Count; i++)
                    {
                        // Names and months are text, counts and sums numbers; an empty sum stays blank.
                        object value = Items.Rows[r][i];
                        if (value is string)
                        {
                            row.CreateCell(i).SetCellValue((string)value);
                        }
                        else if (value != DBNull.Value)
                        {
                            row.CreateCell(i).SetCellValue(System.Convert.ToDouble(value));
                        }
                    }
                }

                // The folder under the base directory must already exist, because FileStream does
                // not create it. FileMode.Create overwrites an earlier export of the same report.
                // Opening the stream fails while that file is still open in another program.
                string filePath = AppDomain.CurrentDomain.BaseDirectory + @"AAAAAA\" + reportName + ".xls";
                using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    workbook.Write(fs);
                }

                // Opens the saved file with the program the system associates with .xls files.
                Process.Start(filePath);
            }

        #endregion
    }
}
