/*
 * Drives the main window. It swaps the content area between the order, customer, saler and report
 * view models that it resolves from the container, and it reaches other view models only through
 * the event aggregator. The add, print, filter and report buttons publish a message and then
 * either show a dialog or leave the shown list to react. For that to work, the receiving view
 * model has to be resolved, and so subscribed, before its message goes out. The selected order
 * arrives from the order list as an Edit message and is kept for printing.
 */
using Caliburn.Micro;
using SimpleCRM.Units;
using SimpleCRM.ViewDAO;
using System;
using System.Windows;

namespace SimpleCRM.ViewModels
{
    /// <summary>
    /// Main window: shows the order, customer and saler lists, opens their forms in Insert mode
    /// and filters the orders by the picked date.
    /// </summary>
    public class AppMainShellViewModel : PropertyChangedBase, IHandle<OrderEventArgs>
    {
        #region Constructors

        private readonly IWindowManager windowManager;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// The shell is subscribed before Order runs. Order itself resolves the order list and then
        /// publishes the first load message, so the list is ready to receive it.
        /// </summary>
        public AppMainShellViewModel(IWindowManager _windowManager, IEventAggregator _eventAggregator)
        {
            windowManager = _windowManager;
            eventAggregator = _eventAggregator;
            eventAggregator.Subscribe(this);
            // The window opens on the order list.
            Order();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The order selected in the order list, which Order_Print prints.
        /// </summary>
        private Order selectedOrder;

        /// <summary>
        /// Bound to the content area. The lists are singletons, so switching back to one shows the
        /// same instance with its data still loaded.
        /// </summary>
        private object contentControl;
        /// <summary>
        /// 当前显示的界面
        /// </summary>
        public object ContentControl
        {
            get { return contentControl; }
            set
            {
                contentControl = value;
                NotifyOfPropertyChange(() => ContentControl);
            }
        }

        private string localtionMessage;
        /// <summary>
        /// 当前位置
        /// </summary>
        public string LocaltionMessage
        {
            get { return localtionMessage; }
            set
            {
                localtionMessage = value;
                NotifyOfPropertyChange(() => LocaltionMessage);
            }
        }

        /// <summary>
        /// Starts at today's date. The day filter formats it directly, and the month filter formats
        /// the first and last day of its month.
        /// </summary>
        private DateTime order_DateCondition = DateTime.Today;
        /// <summary>
        /// 订单查询日期
        /// </summary>
        public DateTime Order_DateCondition
        {
            get { return order_DateCondition; }
            set
            {
                order_DateCondition = value;
                NotifyOfPropertyChange(() => Order_DateCondition);
            }
        }

        /// <summary>
        /// Caption of the active order filter. Order clears it when all orders are listed;
        /// otherwise it holds the year and month, or the full day, in the format strings below.
        /// </summary>
        private string order_Condition_Show;
        /// <summary>
        /// 订单查询条件
        /// </summary>
        public string Order_Condition_Show
        {
            get { return order_Condition_Show; }
            set
            {
                order_Condition_Show = value;
                NotifyOfPropertyChange(() => Order_Condition_Show);
            }
        }

        #endregion

        #region Methods

            #region event
                public void Handle(OrderEventArgs message)
                {
                    // The order list publishes its selection in Edit mode; the shell's own
                    // messages are Insert or ReadOnly.
                    if (message.FormViewModel == FormViewModel.Edit)
                    {
                        // Kept until another Edit message replaces it; nothing in this class
                        // clears it.
                        selectedOrder = message.Order;
                    }
                }
            #endregion

            #region button event

                public void Order()
                {
                    // The list is shown, and so resolved and subscribed, before the load message
                    // is published below.
                    ShowContent(IoC.Get<OrderListViewModel>(), "订单");
                    // The order list loads only on this message; no condition lists all orders.
                    Order_Condition_Show = string.Empty;
                    eventAggregator.PublishOnUIThread(new OrderAddedEventArgs() { });
                }

                public void Customer()
                {
                    ShowContent(IoC.Get<CustomerListViewModel>(), "客户");
                }

                public void Saler()
                {
                    ShowContent(IoC.Get<SalerListViewModel>(), "销售员");
                }

                public void Report()
                {
                    ShowContent(IoC.Get<ReportViewModel>(), "报表");
                }

                public void Order_Add()
                {
                    // The form is resolved first so its constructor subscribes before the event is
                    // published.
                    var orderForm = IoC.Get<OrderFormViewModel>();
                    // A blank order in Insert mode tells the form to create an order rather than
                    // edit one. The shell gets this message too, but Handle ignores it because the
                    // mode is not Edit.
                    eventAggregator.PublishOnUIThread(new OrderEventArgs() { Order = new Order(), FormViewModel = FormViewModel.Insert });
                    ShowDialog(orderForm);
                }

                public void Customer_Add()
                {
                    var customerForm = IoC.Get<CustomerFormViewModel>();
                    eventAggregator.PublishOnUIThread(new CustomerEventArgs() { Customer = new Customer(), FormViewModel = FormViewModel.Insert });
                    ShowDialog(customerForm);
                }

                public void Saler_Add()
                {
                    var salerForm = IoC.Get<SalerFormViewModel>();
                    eventAggregator.PublishOnUIThread(new SalerEventArgs() { Saler = new Saler(), FormViewModel = FormViewModel.Insert });
                    ShowDialog(salerForm);
                }

                public void Order_Print()
                {
                    // selectedOrder stays null until the order list has sent a selection, so
                    // printing before any pick only shows the prompt.
                    if (selectedOrder == null)
                    {
                        MessageBox.Show("请选择订单");
                        return;
                    }
                    var orderPrint = IoC.Get<OrderPrintViewModel>();
                    // ReadOnly mode keeps Handle from taking this message as a new selection.
                    eventAggregator.PublishOnUIThread(new OrderEventArgs() { Order = selectedOrder, FormViewModel = FormViewModel.ReadOnly });
                    ShowDialog(orderPrint);
                }

                public void Order_Condition_Month()
                {
                    // Both bounds use the same string format as the stored order date. The order
                    // tests pass yyyyMMdd strings, so BETWEEN on the first and last day takes in
                    // both end days of the month.
                    var firstDay = DateTimeConvertHelper.GetFormatDate(DateTimeHelper.FirstDayOfMonth(Order_DateCondition));
                    var lastDay = DateTimeConvertHelper.GetFormatDate(DateTimeHelper.LastDayOfMonth(Order_DateCondition));
                    // The dates go in as named parameters, not into the SQL text. The leading AND
                    // and the A alias must fit the order query that the condition is added to.
                    PublishOrderCondition(" AND A.DATE BETWEEN @FirstDay AND @LastDay",
                        new { FirstDay = firstDay, LastDay = lastDay }, Order_DateCondition.ToString("yyyy年M月"));
                }

                public void Order_Condition_Day()
                {
                    // Matches the one stored date string that equals the picked day.
                    PublishOrderCondition(" AND A.DATE=@Day",
                        new { Day = DateTimeConvertHelper.GetFormatDate(Order_DateCondition) }, Order_DateCondition.ToString("yyyy年M月d日"));
                }

                public void Report_Customer()
                {
                    PublishReport(ReportType.Customer);
                }

                public void Report_Saler()
                {
                    PublishReport(ReportType.Saler);
                }

                public void Report_PerMonth()
                {
                    PublishReport(ReportType.PerMonth);
                }

                /// <summary>
                /// Exports whatever report the singleton last bound. That is the customer report
                /// until a report button has been pressed.
                /// </summary>
                public void Report_Print()
                {
                    IoC.Get<ReportViewModel>().Print();
                }

            #endregion

            /// <summary>
            /// Every page change goes through here, so the location caption always matches the
            /// shown view model.
            /// </summary>
            private void ShowContent(object viewModel, string location)
            {
                ContentControl = viewModel;
                LocaltionMessage = "当前位置：" + location;
            }

            /// <summary>
            /// The caption is set before publishing. The order list applies the condition and
            /// parameters when the message arrives.
            /// </summary>
            private void PublishOrderCondition(string condition, object parameters, string show)
            {
                Order_Condition_Show = show;
                eventAggregator.PublishOnUIThread(new OrderAddedEventArgs() { Condition = condition, Parameters = parameters });
            }

            private void PublishReport(ReportType reportType)
            {
                // The report view model is resolved first so that it is subscribed when the
                // message goes out.
                IoC.Get<ReportViewModel>();
                eventAggregator.PublishOnUIThread(new ReportEventArgs() { ReportType = reportType });
            }

            /// <summary>
            /// WPF allows AllowsTransparency only together with WindowStyle None, so these two
            /// settings must stay paired. The window manager copies each property of the settings
            /// object onto the dialog window, and ShowDialog returns only after the dialog closes.
            /// </summary>
            private void ShowDialog(object viewModel)
            {
                dynamic settings = new System.Dynamic.ExpandoObject();
                settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                settings.AllowsTransparency = true;
                settings.WindowStyle = WindowStyle.None;
                windowManager.ShowDialog(viewModel, null, settings);
            }

        #endregion
    }
}
