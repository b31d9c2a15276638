/*
 * Turns one order into a spreadsheet file and opens it. The first OrderEventArgs received sets the
 * current order and loads its goods, and then the instance unsubscribes, so later messages leave
 * it unchanged. When the view loads, MakeExcel copies the first sheet of the tp\order.xls template
 * into a new workbook. It then fills the header cells from the order, adds goods rows to fit the
 * items and writes one row per item. It saves the result under the order code, and the screen
 * closes itself. The message must arrive before the view loads, because MakeExcel reads
 * CurrentOrder and the goods collection.
 */
using Caliburn.Micro;
using NPOI;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using SimpleCRM.Service;
using SimpleCRM.ViewDAO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SimpleCRM.ViewModels
{
    public class OrderPrintViewModel : Screen, IHandle<OrderEventArgs>
    {
        private readonly IEventAggregator eventAggregator;
        private readonly OrderService orderService;
        private readonly GoodsService goodsService;


        private ObservableCollection<Goods> goods = new ObservableCollection<Goods>();

        public ObservableCollection<Goods> Goods
        {
            get { return goods; }
            set { goods = value;
            NotifyOfPropertyChange(() => Goods);
            }
        }


        public Order CurrentOrder { get; set; }

        public OrderPrintViewModel(IEventAggregator _eventAggregator, GoodsService _GoodsService)
        {
            eventAggregator = _eventAggregator;
            eventAggregator.Subscribe(this);
            goodsService = _GoodsService;
        }

        public void Handle(OrderEventArgs message)
        {
            // Unsubscribing first keeps the loaded order fixed, even though selection changes in
            // the order list keep publishing OrderEventArgs.
            eventAggregator.Unsubscribe(this);

            CurrentOrder = message.Order;

            // Goods are filtered by the order ID through a condition string; for example, ID 42
            // gives " orderid=42".
            Goods = goodsService.GetGoods(" orderid=" + CurrentOrder.ID);
            // Row numbers start at 1, as in the order form.
            var index = 1;
            // The lambda captures index and increments it for each item, so three goods get RowNum
            // 1, 2 and 3 in collection order.
            Goods.Apply(item => item.RowNum = index++);
        }

        protected override void OnViewLoaded(object view)
        {
            // The file is built as soon as the view loads and the screen closes right after, so
            // the window exists only to start the export.
            MakeExcel();
            this.TryClose();
        }


        /// <summary>
        /// 移除合并单元格
        /// </summary>
        /// <param name="sheet">sheet</param>
        /// <param name="rowIndex">行索引</param>
        private void RemoveMergedRegion(ISheet sheet, int rowIndex)
        {
            int sheetMergerCount = sheet.NumMergedRegions;
            // Walks the regions from the last index down, so removing one does not shift the
            // indexes still to be checked. Only regions whose first row is rowIndex are removed,
            // even if they span further rows.
            for (int i = sheetMergerCount - 1; i >= 0; i--)
            {
                var merged = sheet.GetMergedRegion(i);
                if (merged.FirstRow == rowIndex)
                {
                    sheet.RemoveMergedRegion(i);
                }
            }
        }

        /// <summary>
        /// 保存到指定路径
        /// </summary>
        private void MakeExcel()
        {
            //模板路径
            string tpPath = AppDomain.CurrentDomain.BaseDirectory + @"tp\order.xls";

            // The template is read fully into the workbook, so the stream can be closed before any
            // changes; only its first sheet is used.
            FileStream tpStream = new FileStream(tpPath, FileMode.Open, FileAccess.Read);
            HSSFWorkbook hssfworkbookTp = new HSSFWorkbook(tpStream);//读入.xls
            tpStream.Close();
            // The output starts as an empty workbook and the template sheet is copied into it
            // below, so the template file is never written to.
            HSSFWorkbook outputWorkbook = new HSSFWorkbook();//写出.xls


            string corporationName = "食品有限公司订单";

            DocumentSummaryInformation dsi = PropertySetFactory.CreateDocumentSummaryInformation();
            dsi.Company = corporationName;    //填加xls文件Company信息 
            dsi.Category = corporationName;   //填加xls文件Category信息

            SummaryInformation si = PropertySetFactory.CreateSummaryInformation();
            si.Author = "RENVEREL";
            si.ApplicationName = "SimpleCRM";
            si.LastAuthor = "SimpleCRM";
            si.Comments = "RENVEREL";
            si.Title = corporationName;
            si.Subject = corporationName;
            si.CreateDateTime = System.DateTime.Now;
            si.EditTime = 10;
            si.Keywords = corporationName;
            si.LastSaveDateTime = System.DateTime.Now;
            si.RevNumber = "1.0.0.0";

            // The summary properties set above are saved with the workbook as the file's document
            // properties.
            outputWorkbook.DocumentSummaryInformation = dsi;
            outputWorkbook.SummaryInformation = si;


            // The copy of this sheet becomes sheet 0 of the output, which is the sheet tongjiSheet
            // refers to.
            HSSFSheet sheettemplate = (HSSFSheet)hssfworkbookTp.GetSheetAt(0);

            string tongjiSheetName = "食品有限公司订单";

            //复制sheet
            sheettemplate.CopyTo(outputWorkbook, tongjiSheetName, true, true);

            //统计sheet
            ISheet tongjiSheet = outputWorkbook.GetSheetAt(0);



            //填入基本信息

            IRow row = tongjiSheet.GetRow(1);
            // The header layout follows the template: rows 1 to 3 each hold three values, in
            // columns 1, 4 and 6.
            row.GetCell(1).SetCellValue(CurrentOrder.Date);
            row.GetCell(4).SetCellValue(CurrentOrder.Code);
            row.GetCell(6).SetCellValue(CurrentOrder.CustomerType);

            row = tongjiSheet.GetRow(2);
            row.GetCell(1).SetCellValue(CurrentOrder.CustomerName);
            row.GetCell(4).SetCellValue(CurrentOrder.SalesDepartment);
            row.GetCell(6).SetCellValue(CurrentOrder.SaleAreaName);

            row = tongjiSheet.GetRow(3);
            row.GetCell(1).SetCellValue(CurrentOrder.Warehouse);
            row.GetCell(4).SetCellValue(CurrentOrder.SalerName);
            row.GetCell(6).SetCellValue(CurrentOrder.Remark);

            //商品

            //复制行
            if (goods.Count > 1)
            {
                //原高度
                short height = tongjiSheet.GetRow(6).Height;

                //需要复制的行数
                int copyCount = goods.Count - 1;

                // Row 5 is the template's single goods row. With three goods, copyCount is 2 and
                // row 5 is copied to rows 6 and 7, which gives rows 5 to 7 for the items. With one
                // item or none, the template rows are left as they are.
                int targetRowIndex = 6;
                IRow sourceRow = tongjiSheet.GetRow(5);
                for (int i = 0; i < copyCount; i++)
                {
                    // Each copy takes the content of row 5, and its height is set to match row 5.
                    IRow r = tongjiSheet.CopyRow(5, targetRowIndex);
                    r.Height = sourceRow.Height;
                    targetRowIndex++;
                }


                // Merged regions that start at row 6 are removed, and row 6 is given the cell
                // styles of row 5, which makes it match the first goods row.
                RemoveMergedRegion(tongjiSheet, 6);
                IRow targetRow = tongjiSheet.GetRow(6);
                for (int i = 0; i < sourceRow.Cells.Count; i++)
                {
                    targetRow.Cells[i].CellStyle = sourceRow.Cells[i].CellStyle;
                }



                // Gives the sheet's last row the height that row 6 had before any rows were
                // copied.
                tongjiSheet.GetRow(tongjiSheet.LastRowNum).Height = height;

            }







            //Row 5



            int endRowIndex = 5;
            int j = 1;

            foreach (var item in goods)
            {

                // Item k, counting from 1, goes into row 4 + k; the copies above create those
                // rows. With no goods, the loop writes nothing.
                IRow dataRow = tongjiSheet.GetRow(endRowIndex);

                List<ICell> cells = dataRow.Cells;
                // Column 0 gets the running counter j and column 3 gets the RowNum set in Handle;
                // both run 1, 2, 3 over the same collection order.
                cells[0].SetCellValue(j);
                cells[1].SetCellValue(item.Name);
                cells[2].SetCellValue(item.Unit);
                cells[3].SetCellValue(item.RowNum);
                cells[4].SetCellValue(item.Suttle);
                cells[5].SetCellValue(item.TaxPrice);
                cells[6].SetCellValue(item.Total);



                endRowIndex++;
                j++;
            }





            // The workbook is first written to memory and then saved to the file as a single byte
            // array.
            MemoryStream ms = new MemoryStream();
            outputWorkbook.Write(ms);

            string tongjiFilePath = AppDomain.CurrentDomain.BaseDirectory + @"AAAAAA\" + CurrentOrder.Code + ".xls";
            // FileMode.Create overwrites a file already saved for the same order code. The AAAAAA
            // folder under the application directory must exist, or opening the stream fails.
            var fs = new FileStream(tongjiFilePath, FileMode.Create, System.IO.FileAccess.Write);
            var data = ms.ToArray();
            fs.Write(data, 0, data.Length);
            fs.Close();
            ms.Close();

            // Process.Start with a file path asks the shell to open the file with the program
            // registered for .xls.
            Process.Start(tongjiFilePath);
        }

    }
}
