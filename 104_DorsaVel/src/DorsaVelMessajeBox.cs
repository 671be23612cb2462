/*
 * Shows a ValmeZo.Message in a modal DevExpress-themed window and returns the user's answer as a
 * MessageBoxResult. The static Show and AskQuestion overloads all go through ShowDialog, which
 * builds the window, runs it modally and reads Response once it closes. Response changes only
 * through the private Close(MessageBoxResult) overload, which CloseWindowCommand and the nested
 * custom-command wrapper call. When the window loads, it sizes itself to the message element,
 * centres on its owner and logs any attached exception. The exception details panel opens through
 * ShowExceptionDetailsCommand, or on close if Control is held down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ValmeZo;
using Sydadex.Sql;
using DevExpress.Xpf.Core;

namespace DorsaVel
{
    public partial class DorsaVelMessajeBox : Window
    {
        private ValmeZo.Message _SydadexMessage;
        private MessageBoxResult _Response;
        private IEnumerable<DorsaVelMessageBoxCommand> _CustomCommands;
        private Comando _CloseWindowCommand;
        private Comando _CopyMessageTextCommand;
        private Comando _ShowExceptionDetailsCommand;

        public ValmeZo.Message SydadexMessage
        {
            get
            {
                return _SydadexMessage;
            }
        }
        public bool IsCancellable
        {
            get
            {
                return SydadexMessage.EsCancelable;
            }
        }
        public bool IsYesNo
        {
            get
            {
                // A yes/no layout needs both a question type and MostrarNo; a question without
                // MostrarNo still shows the OK button.
                return IsQuestion && SydadexMessage.MostrarNo;
            }
        }
        public bool IsQuestion
        {
            get
            {
                // Only these two message types count as questions; every other type is
                // informational for the button and details logic.
                return new[] { ValmeZo.MessageType.Question, ValmeZo.MessageType.YesNoQuestion }.Contains(SydadexMessage.MessageType);
            }
        }
        public bool ShowOkButton
        {
            get
            {
                return !IsYesNo;
            }
        }
        public bool IsCloseButtonEnabled
        {
            get
            {
                // Example: a YesNoQuestion with MostrarNo true and EsCancelable false gives
                // IsYesNo true, so the title-bar close button is disabled and the user must pick
                // an answer.
                return !IsYesNo || IsCancellable;
            }
        }

        public MessageBoxResult Response
        {
            get
            {
                return _Response;
            }
        }
        public IEnumerable<DorsaVelMessageBoxCommand> CustomCommands
        {
            get
            {
                return _CustomCommands;
            }
        }

        private DorsaVelMessajeBox(ValmeZo.Message msg, IEnumerable<DorsaVelMessageBoxComandInfo> customCommands)
        {
            // Sizing and centring wait for Loaded, because they read the measured DesiredSize of
            // the message element.
            Loaded += (sender, e) => OnLoaded();
            _Response = MessageBoxResult.None;
            // The command parameter must convert to an integer that is cast to MessageBoxResult,
            // so a binding passing 1 yields MessageBoxResult.OK; a non-numeric parameter makes
            // Convert.ToInt32 throw.
            _CloseWindowCommand = new Comando(p => this.Close((MessageBoxResult)Convert.ToInt32(p)));
            _CopyMessageTextCommand = new Comando(p => this.CopyMessageText());
            // Can execute only when there is an exception or non-empty additional information;
            // OnClosed checks the same condition before opening the details.
            _ShowExceptionDetailsCommand = new Comando(p => ShowExceptionDetails(), p => SydadexMessage.Excepcion != null || SydadexMessage.AdditionalInformation.IsNotNullOrEmpty());
            InitializeComponent();

            _SydadexMessage = msg;
            // Owner may end up null when there is no application or no active window;
            // CenterInOwner then leaves the position alone.
            Owner = Application.Current?.GetActiveWindow();
            if (customCommands != null)
            {
                // Select is lazy, so the wrappers are created again each time CustomCommands is
                // enumerated; with no custom commands, the property stays null.
                _CustomCommands = customCommands.Select(c => new DorsaVelMessageBoxCommand(c, this));
            }
            // DataContext is set last, after the message and commands are in place, so the XAML
            // bindings see filled-in values.
            this.DataContext = this;
        }

        private void OnLoaded()
        {
            UpdateWindowCloseButtonState();
            // Example: a desired size of 300x100 with 10 margins on every side gives Width 320 and
            // Height 60+100+20 = 180.
            double suggestWidth = message.DesiredSize.Width + message.Margin.Left + message.Margin.Right;
            double suggestedHeight = 60d + message.DesiredSize.Height + message.Margin.Top + message.Margin.Bottom;
            Width = suggestWidth;
            Height = suggestedHeight;
            CenterInOwner();
            if (SydadexMessage.Excepcion != null)
            {
                // The exception is logged once, when the box is displayed, not when it is closed.
                SydadexMessage.Excepcion.LogException();
            }
        }

        private void UpdateWindowCloseButtonState()
        {
            // Looks up the DevExpress header button by its template part name; if the template has
            // no such part, nothing is changed.
            var closeButton = this.VisualTreeDescendants<HeaderItemControl>()?.FirstOrDefault(btn => btn.Name == "PART_CloseButton");
            if (closeButton != null)
            {
                closeButton.Visibility = Visibility.Visible;
                closeButton.IsEnabled = IsCloseButtonEnabled;
            }
        }

        private void CenterInOwner()
        {
            if (Owner != null && Owner.WindowState != WindowState.Minimized)
            {
                var topLeft = new Point(Owner.Left, Owner.Top);
                CenterIn(new Rect(topLeft, new Size(Owner.ActualWidth, Owner.ActualHeight)));
            }
        }

        private void CenterIn(Rect rect)
        {
            // Example: an owner at Y=100 with height 600 and a box 200 high gives Top = 100 +
            // (600-200)/2 = 300.
            this.Top = (rect.Y) + ((rect.Height) - this.ActualHeight) / 2;
            this.Left = (rect.X) + ((rect.Width) - this.ActualWidth) / 2;
        }

        public Comando CloseWindowCommand
        {
            get
            {
                return _CloseWindowCommand;
            }
        }
        private void Close(MessageBoxResult response)
        {
            // The response is stored before closing, because ShowDialog reads Response only after
            // the window has gone.
            _Response = response;
            this.Close();
        }

        public Comando CopyMessageTextCommand
        {
            get
            {
                return _CopyMessageTextCommand;
            }
        }
        private void CopyMessageText()
        {
            // Copies only the message Text, not the exception or additional information.
            SystemClipboard.Copy(SydadexMessage.Text);
        }

        public Comando ShowExceptionDetailsCommand
        {
            get
            {
                return _ShowExceptionDetailsCommand;
            }
        }

        private void ShowExceptionDetails()
        {
            // Informational boxes close so the details panel replaces them; question boxes stay
            // open so an answer can still be given.
            if (!IsQuestion)
            {
                this.Close();
            }
            OpenExceptionDetailsWindow();
        }

        private void OpenExceptionDetailsWindow()
        {
            Paneles.PanelTexto.Show(GetFullMessage(), true);
        }

        private string GetFullMessage()
        {
            return SydadexMessage.FullMessage();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Holding Control while the box closes also opens the details panel, but only when the
            // details command could run.
            if (ValmeZo.Device.IsControlKeyDown && this.ShowExceptionDetailsCommand.CanExecute(null))
            {
                OpenExceptionDetailsWindow();
            }

        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The icon can only be removed once the native window handle exists, which is why this
            // runs in OnSourceInitialized.
            WindowHelper.RemoveIcon(this);
        }

        public static void Show(ValmeZo.Message msg)
        {
            // The result is discarded; callers that need the answer use AskQuestion.
            Show(msg, (IEnumerable<DorsaVelMessageBoxComandInfo>)null);
        }

        public static void Show(ValmeZo.Message msg, IEnumerable<DorsaVelMessageBoxComandInfo> customCommands)
        {
            ShowDialog(msg, customCommands);
        }

        public static MessageBoxResult AskQuestion(ValmeZo.Message msg)
        {
            return ShowDialog(msg, null);
        }

        public static MessageBoxResult AskQuestion(ValmeZo.Message msg, IEnumerable<DorsaVelMessageBoxComandInfo> customCommands)
        {
            return ShowDialog(msg, customCommands);
        }

        private static MessageBoxResult ShowDialog(ValmeZo.Message msg, IEnumerable<DorsaVelMessageBoxComandInfo> customCommands)
        {
            Cursor oldCursor = Mouse.OverrideCursor;
            // The arrow cursor replaces any busy cursor while the dialog is modal, and the
            // previous override is put back afterwards.
            Mouse.OverrideCursor = Cursors.Arrow;
            var messageBox = new DorsaVelMessajeBox(msg, customCommands);
            messageBox.ShowDialog();
            Mouse.OverrideCursor = oldCursor;
            // Stays None when the window closes through the title bar, through
            // ShowExceptionDetails or through a custom command.
            return messageBox.Response;
        }

        /// <summary>
        /// Adapts a DorsaVelMessageBoxComandInfo to ICommand for binding; CanExecute and
        /// CanExecuteChanged pass straight through to the wrapped Comando.
        /// </summary>
        public class DorsaVelMessageBoxCommand : ICommand
        {
            private DorsaVelMessajeBox _MessageBox;
            private readonly DorsaVelMessageBoxComandInfo _CommandInfo;

            public DorsaVelMessageBoxCommand(DorsaVelMessageBoxComandInfo commandInfo, DorsaVelMessajeBox messageBox)
            {
                _CommandInfo = commandInfo;
                _MessageBox = messageBox;
            }

            public string ToolTip
            {
                get
                {
                    return _CommandInfo.ToolTip;
                }
            }

            public ImageSource Icon
            {
                get
                {
                    return _CommandInfo.Icon;
                }
            }

            private Comando OriginalCommand
            {
                get
                {
                    return _CommandInfo.Command;
                }
            }

            public event EventHandler CanExecuteChanged
            {
                add { ((ICommand)OriginalCommand).CanExecuteChanged += value; }
                remove { ((ICommand)OriginalCommand).CanExecuteChanged -= value; }
            }

            public void Execute(object parameter)
            {
                if (_CommandInfo.CloseMessageBoxOnExecute)
                {
                    // The box closes with None before the wrapped command runs, so a caller of
                    // AskQuestion sees no answer from custom commands.
                    _MessageBox.Close(MessageBoxResult.None);
                }
                OriginalCommand.Execute(parameter);
            }

            public bool CanExecute(object parameter)
            {
                return OriginalCommand.CanExecute(parameter);
            }
        }
    }
}
