using System;

using Caliburn.Micro;

namespace SimpleCRM.ViewDAO
{
    /// <summary>
    /// Event payload that carries an order together with its form.
    /// </summary>
    public class OrderEventArgs
    {
        public FormViewModel FormViewModel { get; set; }
        public Order Order { get; set; }
    }
    /// <summary>
    /// Signals that an order was added.
    /// </summary>
    public class OrderAddedEventArgs
    {
        /// <summary>
        /// 设置新添加Order的控制条件
        /// </summary>
        public String Condition { get; set; }
        /// <summary>
        /// Values of the parameters that Condition names
        /// </summary>
        public object Parameters { get; set; }
    }
}
