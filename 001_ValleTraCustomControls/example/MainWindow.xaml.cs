/*
 * Fills the fruits multi-select box with three Fruit items and copies its SelectedItems text into
 * tbSelected at start and on each selection change. Fruit carries the name and checked flag that
 * the source model interface asks for.
 */
using System.Collections.Generic;
using System.Windows;
using ValleTra.CustomControls;

namespace MultiSelectComboBoxExample
{
    /// <summary>
    /// Three items, the second ticked from the start; the line below the box shows SelectedItems.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            fruits.SourceItems = new List<Fruit>()
            {
                new Fruit() { ItemName = "Apple" },
                new Fruit() { ItemName = "Banana", IsChecked = true },
                new Fruit() { ItemName = "Cherry" }
            };
            // Read here as well, so the text is already filled before any selection change is
            // raised.
            tbSelected.Text = fruits.SelectedItems;
        }

        private void fruits_SelectionChanged(object sender, RoutedEventArgs e)
        {
            tbSelected.Text = fruits.SelectedItems;
        }
    }

    public class Fruit : IMultiSelectComboboxSourceModel
    {
        public string ItemName { get; set; }
        public bool IsChecked { get; set; }
    }
}
