/*
 * Shows a list of orders and routes the user's actions on it through the event aggregator. An
 * OrderAddedEventArgs message reloads the list from OrderService with the condition and parameters
 * it carries, and nothing fills the list before the first such message. A double-click publishes
 * the chosen order in Edit mode and opens OrderFormViewModel as a modal dialog. A selection change
 * publishes the current row, so listeners such as OrderPrintViewModel learn which order is
 * selected.
 */
using Caliburn.Micro;
using System.Collections.ObjectModel;
using SimpleCRM.ViewDAO;
using Telerik.Windows.Controls;
using System.Windows.Input;
using SimpleCRM.Service;
using System;
using System.Windows;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.HPSF;
using NPOI;
using Telerik.Windows.Controls.GridView;

namespace SimpleCRM.ViewModels
{
    public class OrderListViewModel : PropertyChangedBase, IHandle<OrderAddedEventArgs>
    {
        private readonly IWindowManager windowManager;
        private readonly IEventAggregator eventAggregator;
        private readonly OrderService orderService;

        public OrderListViewModel(IWindowManager _windowManager, IEventAggregator _eventAggregator, OrderService _OrderService)
        {
            windowManager = _windowManager;

            eventAggregator = _eventAggregator;
            eventAggregator.Subscribe(this);
            
            orderService = _OrderService; 
        }

        private ObservableCollection<Order> items = new ObservableCollection<Order>();

        public ObservableCollection<Order> Items
        {
            get { return items; }
            set
            {
                items = value;
                // Reloads replace the whole collection rather than editing it, so the grid bound
                // to this property needs the change notice to show the new rows.
                NotifyOfPropertyChange(() => Items);
            }
        }

        private void BindListDatas(string condition, object parameters)
        {
            Items = orderService.GetOrders(condition, parameters);
        }

        public void Handle(OrderAddedEventArgs message)
        {
            // The sender of the message decides the filter, so the list shows whatever query it
            // asked for.
            BindListDatas(message.Condition, message.Parameters);
        }

        public void GridView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Order selectedOrder = ((RadGridView)sender).SelectedItem as Order;
            // With no row selected there is nothing to edit.
            if (selectedOrder == null)
            {
                return;
            }
            object myViewModel = IoC.Get<OrderFormViewModel>();
            // The order is published before ShowDialog, which returns only when the dialog closes,
            // so a form already subscribed gets the order before it is shown.
            eventAggregator.PublishOnUIThread(new OrderEventArgs() { Order = selectedOrder, FormViewModel = FormViewModel.Edit });

            // These settings go to the window manager and give the dialog a borderless,
            // transparent window centred on the screen.
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            settings.AllowsTransparency = true;
            settings.WindowStyle = WindowStyle.None;
            windowManager.ShowDialog(myViewModel, null, settings);
        }

        /// <summary>
        /// 行选择改变时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void GridView_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            // SelectedItem is null when the selection is cleared, and that null is still published
            // with the Edit mode.
            Order selectedOrder = ((RadGridView)sender).SelectedItem as Order;
            eventAggregator.PublishOnUIThread(new OrderEventArgs() { Order = selectedOrder, FormViewModel = FormViewModel.Edit });
        }
    }
}
