/*
 * Edits one order and its goods lines in a dialog. Handle receives the order and Insert or Edit
 * mode, and in Insert mode it assigns a new ID, code and dates. OnViewLoaded then loads the
 * order's goods into a grid, wires grid validation and edit tracking, and fills lookup comboboxes
 * whose selections write IDs back into the order. Grid edits are queued in newInsertGoods and
 * editedGoods instead of being saved at once. When the data form commits, input is validated, the
 * order and the queued goods are written through the services, OrderAddedEventArgs is published
 * and the dialog closes.
 */
using Caliburn.Micro;
using SimpleCRM.Service;
using SimpleCRM.Units;
using SimpleCRM.ViewDAO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;


namespace SimpleCRM.ViewModels
{
    public class OrderFormViewModel : Screen,IHandle<OrderEventArgs>
    {
              #region Constructors

        private readonly IEventAggregator eventAggregator;
        private readonly OrderService orderService;
        private readonly GoodsService goodsService;
        private readonly DictionarysService dictionarysService;
        public OrderFormViewModel(IEventAggregator _eventAggregator,DictionarysService _DictionarysService,
            OrderService _OrderService, GoodsService _GoodsService)
        {
            eventAggregator = _eventAggregator; 
            // Subscribing here lets the instance receive the OrderEventArgs that configures it;
            // Handle unsubscribes after the first one.
            eventAggregator.Subscribe(this);
            orderService = _OrderService;
            goodsService = _GoodsService;
            dictionarysService = _DictionarysService;
            // Dictionary.Add throws on a duplicate key, so SetDoubleColumns may run only once per
            // instance, as it does here.
            SetDoubleColumns();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Goods rows added through the grid's new-row line, which are saved with AddGoods when the
        /// form commits.
        /// </summary>
        private List<Goods> newInsertGoods = new List<Goods>();
        /// <summary>
        /// Existing goods rows changed in Edit mode, keyed by ID so that a row with several edited
        /// cells is updated only once.
        /// </summary>
        private Dictionary<int, Goods> editedGoods = new Dictionary<int, Goods>();
        /// <summary>
        /// Maps the unique names of grid columns that must hold a number to the header text shown
        /// in their validation message.
        /// </summary>
        private Dictionary<string, string> doubleColumns = new Dictionary<string, string>();
       
        public void SetDoubleColumns()
        {
            doubleColumns.Add("Gross", "毛重");
            doubleColumns.Add("Tare", "皮重");
            doubleColumns.Add("Suttle", "净重");
            doubleColumns.Add("Deduction", "扣损");
            doubleColumns.Add("TaxPrice", "含税单价");
            doubleColumns.Add("Total", "价税合计");
        }

        /// <summary>
        /// Supplies the generated code, Date and CreateDate of a new order in Handle, and is passed
        /// to CodeHelper.UpdateDataVal after an insert.
        /// </summary>
        private DateTime _startDateTime = DateTime.Now;

        public DateTime StartDateTime
        {
            get { return _startDateTime; }
            set
            {
                if (_startDateTime != value)
                {
                    _startDateTime = value;
                    NotifyOfPropertyChange(() => StartDateTime);
                }
            }
        }

        /// <summary>
        /// Holds the single order being edited; GetCurrentOrder reads its first entry.
        /// </summary>
        private ObservableCollection<Order> items=new ObservableCollection<Order>();

        public ObservableCollection<Order> Items
        {
            get { return items; }
            set { items = value; }
        }
        private ObservableCollection<Goods> goods=new ObservableCollection<Goods>();

        public ObservableCollection<Goods> Goods
        {
            get { return goods; }
            // The notification lets the grid, which is bound to Goods in OnViewLoaded, pick up the
            // collection assigned there.
            set { goods = value; NotifyOfPropertyChange(() => Goods); }
        }
        public RadDataForm MyRadDataForm { get; set; }
        public RadGridView MyGoodsGridView { get; set; }
        public FormViewModel FormViewModel { get; set; }
        #endregion
        #region Methods

            #region event
                protected override void OnViewLoaded(object view)
                {
                    // The view must be a ContentControl whose Content is the RadDataForm.
                    MyRadDataForm = (RadDataForm)((ContentControl)view).Content;
                    MyRadDataForm.EditEnded += MyRadDataForm_EditEnded;
                    MyRadDataForm.CommandProvider = new CustomCommandProvider(MyRadDataForm, this);

                    // This reads the current order's ID, so Handle must already have placed an
                    // order in Items. The goods query filter is built by appending that ID to an
                    // orderid clause.
                    Goods = goodsService.GetGoods(" orderid=" + GetCurrentOrder().ID);
                    // Row numbers start at 1 in load order, and new rows continue from the count
                    // in MyGoodsGridView_AddingNewDataItem.
                    var index=1;
                    //添加行号
                    Goods.Apply(item =>item.RowNum=index++);
                    //获取商品DataGrid
                    MyGoodsGridView = MyRadDataForm.ChildrenOfType<RadGridView>()
                        .FirstOrDefault(t => t.Name == "radGridView");
                    // The grid named radGridView is looked up inside the data form's visual tree.
                    // The handlers below validate numeric cells and queue added and edited rows.
                    MyGoodsGridView.AddingNewDataItem += MyGoodsGridView_AddingNewDataItem;
                    MyGoodsGridView.RowEditEnded += MyGoodsGridView_RowEditEnded;
                    MyGoodsGridView.CellEditEnded += MyGoodsGridView_CellEditEnded;
                    MyGoodsGridView.CellValidating += MyGoodsGridView_CellValidating;
                    //绑定Items
                    var bindingItems = new System.Windows.Data.Binding();
                    bindingItems.Source = this;
                    bindingItems.Mode = System.Windows.Data.BindingMode.TwoWay;
                    bindingItems.Path = new PropertyPath("Goods");
                    // The two-way binding to this view model's Goods property is made in code, so
                    // a later assignment to Goods is reflected in the grid.
                    MyGoodsGridView.SetBinding(DataControl.ItemsSourceProperty, bindingItems);
                    
                    
                    var combobox = MyRadDataForm.ChildrenOfType<RadComboBox>();
                    foreach (var c in combobox)
                    {
                        // Entries can only be picked from the list, and each change writes the
                        // chosen ID into the order.
                        c.IsEditable = false;
                        c.IsReadOnly = true;
                        c.SelectionChanged += Combo_SelectionChanged;
                    }
                    // The selection handler is attached before the items are bound. As a result,
                    // both the Insert-mode province preselection and the Edit-mode restore go
                    // through Combo_SelectionChanged and write their IDs into the order.
                    BindComboboxItems(combobox, "customerCombobox", dictionarysService.GetAllCustomers());
                    BindComboboxItems(combobox, "salerCombobox", dictionarysService.GetAllSalers());
                    BindComboboxItems(combobox, "salesDepartmentCombobox", dictionarysService.GetAllSalesDepartments());
                    BindComboboxItems(combobox, "provinceCombobox", dictionarysService.GetAllProvinces());
                    if (FormViewModel == ViewDAO.FormViewModel.Edit)
                    {
                        SetComboboxSelectedItem(GetCurrentOrder(), combobox);
                    }
                   
                }

                private void SetComboboxSelectedItem(Order order,IEnumerable<RadComboBox> comboBoxs)
                {
                    // Pairs each combobox name with the ID the order already holds for that
                    // lookup.
                    var items =new Dictionary<string,int>();
                    items.Add("customerCombobox", order.Customer);
                    items.Add("salerCombobox", order.Saler);
                    items.Add("salesDepartmentCombobox", order.SalesDepartment);
                    items.Add("provinceCombobox", order.SaleArea);

                    foreach (var item in items)
                    {
                        var combobox = comboBoxs.Where(c => c.Name == item.Key).FirstOrDefault();
                        // Selects the first item implementing IIDSign whose ID matches; if nothing
                        // matches, the selection is left as it was.
                        foreach (var o in combobox.Items)
                        {
                            var sign = o as IIDSign;
                            if (sign != null)
                            {
                                if (sign.ID == item.Value)
                                {
                                    combobox.SelectedItem = o;break;
                                }
                            }
                        }
                    }
                }

                private void Combo_SelectionChanged(object sender, SelectionChangedEventArgs e)
                {
                    var combox=sender as RadComboBox;
                    // Only the first item in AddedItems is used. It is cast to the entity type
                    // that combobox holds, and its ID is copied to the matching order field; names
                    // not listed leave the order unchanged.
                    IList items = e.AddedItems;
                    var order=GetCurrentOrder();
                    switch (combox.Name)
                    {
                        case "customerCombobox":
                            var customer = items[0] as Customer;
                            order.Customer = customer.ID;break;
                        case "salerCombobox":
                            var saler = items[0] as Saler;
                            order.Saler = saler.ID; break;
                        case "salesDepartmentCombobox":
                            var sd = items[0] as SalesDepartment;
                            order.SalesDepartment = sd.ID; break;
                        case "provinceCombobox":
                            var province = items[0] as Province;
                            order.SaleArea = province.ID; break;
                    }
                }
                private void BindComboboxItems(IEnumerable<RadComboBox> comboBoxs,
                    string comboxName,IEnumerable datas)
                {
                    var combobox = comboBoxs.FirstOrDefault(t => t.Name == comboxName);
                    combobox.ItemsSource = datas;
                    // Each entry is displayed by its Name property.
                    combobox.DisplayMemberPath = "Name";
                    if (comboxName == "provinceCombobox")
                    {
                        if (FormViewModel == ViewDAO.FormViewModel.Insert)
                        {
                            // A new order starts with the province at index 2, the third entry,
                            // preselected.
                            combobox.SelectedIndex = 2;
                        }
                    }
                }

                private void MyGoodsGridView_AddingNewDataItem(object sender, Telerik.Windows.Controls.GridView.GridViewAddingNewEventArgs e)
                {
                    // The new row is numbered one past the current count; for example, after three
                    // rows it gets 4.
                    e.NewObject = new Goods() 
                    {
                        RowNum=MyGoodsGridView.Items.Count+1,
                    };
                }

                private void MyGoodsGridView_CellValidating(object sender, Telerik.Windows.Controls.GridViewCellValidatingEventArgs e)
                {
                    // Acount cells must parse as an int; for example, "3" passes and "3.5" fails.
                    if (e.Cell.Column.UniqueName == "Acount")
                    {
                        int n = 0;
                        // A cell cleared to null reads as an empty string and fails the check.
                        if (!int.TryParse(System.Convert.ToString(e.NewValue), out n))
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "头数必须是整数";return ;
                        }
                    }
                    if(doubleColumns.Keys.Contains(e.Cell.Column.UniqueName))
                    {
                        // Numeric columns are checked with double.TryParse, so "12.5" passes and
                        // "abc" fails. The message names the column by its header text.
                        if (!ValidatingDouble(System.Convert.ToString(e.NewValue)))
                        {
                            e.IsValid = false;
                            var ColumnHeader = doubleColumns[e.Cell.Column.UniqueName];
                            e.ErrorMessage = string.Format("{0}必须是数字", ColumnHeader);
                        }
                    }
                    
                }

                private void MyGoodsGridView_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
                {
                    // Only inserts from the grid's new-row line are queued. Each row is first
                    // given the current order's ID so it is stored against this order.
                    if (e.Row is Telerik.Windows.Controls.GridView.GridViewNewRow)
                    {
                        if (e.EditOperationType == Telerik.Windows.Controls.GridView.GridViewEditOperationType.Insert)
                        {
                            var goodsRecord = e.NewData as Goods;
                            goodsRecord.OrderID = GetCurrentOrder().ID;
                            newInsertGoods.Add(goodsRecord);
                        }
                    }
                }
                private void MyGoodsGridView_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
                {
                    // In Insert mode nothing is tracked here, since every row is new and already
                    // queued by MyGoodsGridView_RowEditEnded.
                    if (FormViewModel == ViewDAO.FormViewModel.Insert)
                    {
                        //新插入单据
                    }
                    else 
                    {
                        var editedItem = e.Cell.ParentRow.DataContext as Goods;
                        // Rows with ID 0 are treated as not yet stored and are left to
                        // newInsertGoods. A stored row is added only once, however many of its
                        // cells change.
                        if (editedItem.ID != 0 && !editedGoods.Keys.Contains(editedItem.ID))
                        {
                            editedGoods.Add(editedItem.ID, editedItem);
                        }
                    }
                }

            #endregion

            #region validat input

                private bool ValidatInput()
                {
                    // Both combobox checks run before the goods check, so each missing selection
                    // shows its own message box before the result is decided.
                    var comboxboxInputValidatSuccess = new List<bool>();
                    var combobox = MyRadDataForm.ChildrenOfType<RadComboBox>();
                    comboxboxInputValidatSuccess.Add(ValidatInputComboBox(combobox, "customerCombobox", "客户"));
                    comboxboxInputValidatSuccess.Add(ValidatInputComboBox(combobox, "salerCombobox", "销售员"));

                    if (Goods.Count<1)
                    {
                        MessageBox.Show("请添加商品"); return false;
                    }
                    if (comboxboxInputValidatSuccess.Contains(false))
                    {
                        return false;
                    }
                    return true;
                }

                 private bool ValidatInputComboBox(IEnumerable<RadComboBox> comboBoxs, string comboxName,string message)
                {
                    var combobox = comboBoxs.FirstOrDefault(t => t.Name == comboxName);
                    // A negative SelectedIndex means nothing is selected.
                    if (combobox.SelectedIndex < 0)
                    {
                        MessageBox.Show("请选择"+message);
                        return false;
                    }
                    return true;
                }

            #endregion

                 private void MyRadDataForm_EditEnded(object sender, Telerik.Windows.Controls.Data.DataForm.EditEndedEventArgs e)
                 {
                     // A cancelled edit saves nothing.
                     if (e.EditAction == Telerik.Windows.Controls.Data.DataForm.EditAction.Cancel)
                     {
                         return;
                     }
                     // When validation fails, the method returns before saving and before
                     // TryClose, so the dialog stays open.
                     if (!ValidatInput())
                     {
                         return;
                     }
                    if (FormViewModel == ViewDAO.FormViewModel.Insert)
                    {
                        // The order is written before its goods. ModifyCode runs only after both,
                        // with the StartDateTime that Handle used to generate the code.
                        AddOrderRecord();
                        AddGoodsRecord();
                        ModifyCode();
                    }
                    if (FormViewModel == ViewDAO.FormViewModel.Edit)
                    {
                        // Edit mode updates the order first, then the queued changed rows, then
                        // inserts any rows added during this edit.
                        EditOrderRecord();
                        EditGoodsRecord();
                        AddGoodsRecord();//编辑模式下可以添加商品
                    }
                    // This is published only after a save, so listeners can reload; the dialog
                    // then closes.
                    eventAggregator.PublishOnUIThread(new OrderAddedEventArgs() {});
                    this.TryClose();
                }
                #region filed value validat

                    private bool ValidatingDouble(string value)
                    {
                        double n=0;
                        if(!double.TryParse(value,out n))
                        {
                            return false;
                        }
                        return true;
                    }

                #endregion

              #region CUD
                 
                    private void AddOrderRecord()
                    {
                        var item = GetCurrentOrder();
                        orderService.AddOrder(item);
                    }

                    private void AddGoodsRecord()
                    {
                        foreach(var goodsRecord in newInsertGoods)
                        {
                            // Rows with an empty Name are skipped and never saved.
                            if(string.IsNullOrEmpty(goodsRecord.Name))
                            {
                                continue;
                            }
                            goodsService.AddGoods(goodsRecord, GetCurrentOrder());
                        }
                    }
                    private void EditOrderRecord()
                    {
                        var item = GetCurrentOrder();
                        orderService.UpdateOrder(item);
                    }
                    private void EditGoodsRecord()
                    {
                        // Only stored rows changed in Edit mode are updated; unnamed rows are
                        // skipped, as they are on insert.
                        foreach (var goodsRecord in editedGoods.Values)
                        {
                            if (string.IsNullOrEmpty(goodsRecord.Name))
                            {
                                continue;
                            }
                            goodsService.UpdateGoods(goodsRecord);
                        }
                    }
                 private void ModifyCode()
                 {
                     CodeHelper.UpdateDataVal(StartDateTime);
                 }

              #endregion

                private Order GetCurrentOrder()
                {
                    // Returns null if Handle has not yet filled Items.
                    return Items.FirstOrDefault();
                }

            public void Handle(OrderEventArgs message)
            {
                // Unsubscribing means only the first OrderEventArgs configures this dialog.
                eventAggregator.Unsubscribe(this);
                FormViewModel = message.FormViewModel;
                var item = message.Order;
                if (message.FormViewModel == ViewDAO.FormViewModel.Insert)
                {
                    // A new order gets its ID and code from CodeHelper, and both Date and
                    // CreateDate come from StartDateTime.
                    item.ID = CodeHelper.GetNextID();
                    item.Code = CodeHelper.GetNextCode(StartDateTime);
                    item.Date = DateTimeConvertHelper.GetFormatDate(StartDateTime);
                    item.CreateDate = StartDateTime;
                }
                if (message.FormViewModel == ViewDAO.FormViewModel.Edit)
                {
                    var provider = new System.Globalization.CultureInfo("zh-CN",true);
                    // An edited order's CreateDate is rebuilt from its Date string, which must be
                    // eight digits in year-month-day order. ParseExact throws FormatException
                    // otherwise, and the time part is midnight.
                    item.CreateDate = DateTime.ParseExact(item.Date, "yyyyMMdd",provider);
                }
                // Items is cleared first so that it holds exactly this one order.
                Items.Clear();
                Items.Add(item);
            }
         #endregion
    }
}
