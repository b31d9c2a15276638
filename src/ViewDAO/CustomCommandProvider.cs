using System.Windows;

using Telerik.Windows.Controls.Data.DataForm;

using Caliburn.Micro;

namespace SimpleCRM.ViewDAO
{
    /// <summary>
    /// Replaces the default RadDataForm commands. Cancel closes the owning screen, when there is
    /// one, instead of reverting the edit.
    /// </summary>
    public class CustomCommandProvider : DataFormCommandProvider
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public CustomCommandProvider()
          : base(null)
        {
        }

        /// <summary>
        /// Screen that is closed when the user cancels the edit.
        /// </summary>
        private Screen Screen;
        public CustomCommandProvider(Telerik.Windows.Controls.RadDataForm dataForm, Screen _screen)
            : base(dataForm)
        {
            this.DataForm = dataForm;
            this.Screen = _screen;
        }

        /// <summary>
        /// Moves current item to next.
        /// </summary>
        protected override void MoveCurrentToNext()
        {
            // The form is null when the parameterless constructor was used.
            if (this.DataForm != null)
            {
                this.DataForm.MoveCurrentToNext();
                // Puts the next item straight into edit mode so the user can keep typing.
                this.DataForm.BeginEdit();
                MessageBox.Show("Command provider is working!");
            }
        }

        /// <summary>
        /// Commits currently editing item.
        /// </summary>
        protected override void CommitEdit()
        {
            // Commits only when validation passes, so invalid input stays in the form.
            if (this.DataForm != null && this.DataForm.ValidateItem())
            {
                this.DataForm.CommitEdit();
            }
        }
        /// <summary>
        /// Cancels changes for the currently edited item.
        /// </summary>
        protected override void CancelEdit()
        {
            // Closes the whole screen rather than reverting the fields; without a screen, as with
            // the parameterless constructor, the edit is reverted instead.
            if (this.Screen != null)
            {
                this.Screen.TryClose(null);
            }
            else
            {
                base.CancelEdit();
            }
        }
    }
}
