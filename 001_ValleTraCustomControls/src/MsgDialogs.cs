using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ValleTra
{
    /// <summary>
    /// Modal dialogs owned by the window that is active when they are asked for. Each opens once
    /// the dispatcher has finished the current work, such as a drop, and its task completes when
    /// it closes.
    /// </summary>
    public static class MsgDialogs
    {
        /// <summary>
        /// Shows a message with a single button.
        /// </summary>
        public static Task MsgInfo(string title, string message, string ok)
        {
            return ShowAsync(CreateDialog(title, CreateText(message), ok, null, out _));
        }

        /// <summary>
        /// Asks a question; true means the yes button was pressed.
        /// </summary>
        public static Task<bool> MsgQuestion(string title, string message, string yes, string no)
        {
            return ShowAsync(CreateDialog(title, CreateText(message), yes, no, out _));
        }

        /// <summary>
        /// Asks for a password. OK is enabled once at least minLength characters are typed.
        /// </summary>
        /// <returns>The password typed, or null when the dialog is cancelled or closed.</returns>
        public static async Task<string> PwdDialog(string title, string message, string header, string placeHolder, string ok, string cancel, int minLength)
        {
            PasswordBox passwordBox = new PasswordBox() { Padding = new Thickness(2) };
            TextBlock placeHolderText = new TextBlock()
            {
                Text = placeHolder,
                Margin = new Thickness(5, 3, 0, 0),
                Opacity = 0.6,
                IsHitTestVisible = false
            };
            Grid passwordGrid = new Grid() { Margin = new Thickness(0, 8, 0, 0) };
            passwordGrid.Children.Add(passwordBox);
            passwordGrid.Children.Add(placeHolderText);

            StackPanel content = new StackPanel();
            content.Children.Add(new TextBlock() { Text = header, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 8) });
            content.Children.Add(CreateText(message));
            content.Children.Add(passwordGrid);

            Window window = CreateDialog(title, content, ok, cancel, out Button okButton);
            okButton.IsEnabled = minLength <= 0;
            passwordBox.PasswordChanged += (sender, e) =>
            {
                okButton.IsEnabled = passwordBox.Password.Length >= minLength;
                placeHolderText.Visibility = passwordBox.Password.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
            };
            passwordBox.Loaded += (sender, e) => passwordBox.Focus();

            return await ShowAsync(window) ? passwordBox.Password : null;
        }

        /// <summary>
        /// True when the OK button closed the dialog.
        /// </summary>
        private static Task<bool> ShowAsync(Window window)
        {
            return window.Dispatcher.InvokeAsync(() => window.ShowDialog() == true).Task;
        }

        private static TextBlock CreateText(string text)
        {
            return new TextBlock() { Text = text, TextWrapping = TextWrapping.Wrap, MaxWidth = 400 };
        }

        /// <summary>
        /// Builds a dialog with content above a row of buttons; a null cancel leaves the OK button
        /// alone. Only the OK button sets DialogResult to true.
        /// </summary>
        private static Window CreateDialog(string title, UIElement content, string ok, string cancel, out Button okButton)
        {
            Window owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            Window window = new Window()
            {
                Title = title,
                Owner = owner,
                WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                MinWidth = 300
            };

            Button button = new Button() { Content = ok, IsDefault = true, MinWidth = 75 };
            button.Click += (sender, e) => window.DialogResult = true;
            StackPanel buttons = new StackPanel()
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(0, 12, 0, 0)
            };
            buttons.Children.Add(button);
            if (cancel != null)
            {
                buttons.Children.Add(new Button() { Content = cancel, IsCancel = true, MinWidth = 75, Margin = new Thickness(8, 0, 0, 0) });
            }

            DockPanel panel = new DockPanel() { Margin = new Thickness(12) };
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(buttons);
            panel.Children.Add(content);
            window.Content = panel;

            okButton = button;
            return window;
        }
    }
}
