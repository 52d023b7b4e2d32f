/*
 * Main window code-behind that hands drag-and-drop events to the view model it takes from
 * DataContext.
 */
using SelnoNor.ViewModels;
using System.Windows;
using System;
using System.Windows.Controls;

namespace SelnoNor.View
{
    /// <summary>
    /// Interaction logic for MainWindowView.xaml
    /// </summary>
    public partial class MainWindowView : Window
    {
        MainWindowViewModel _vm;
        public MainWindowView()
        {
            InitializeComponent();
             // DataContext must already hold a MainWindowViewModel when InitializeComponent
             // returns; otherwise the cast throws, or _vm stays null.
             _vm = (MainWindowViewModel)DataContext;

	}

        private async void Border_Drop(object sender, DragEventArgs e)
        {
            await _vm.HandleDrop(sender, e,this);
            // An empty path here means the password prompt was cancelled or declined, so the drop
            // area is shown again.
            if (String.IsNullOrEmpty(_vm.InputPfxFile))
            {
                _vm.DragAndDropVisible = true;
            }
        }

        private void Border_PreviewDrop(object sender, DragEventArgs e)
        {
            _vm.HandleDropPreview(sender, e);
        }
    }
    
}
