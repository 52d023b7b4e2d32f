/*
 * A WPF user control that lets the user tick several items in a drop-down and shows the ticked
 * names as one comma-separated string. Three dependency properties feed it: the source collection
 * goes to the inner combo box, the selected-items string to a text block, and the watermark to a
 * second text block. A checkbox check and each new source collection run FindCheckedItems, which
 * rebuilds the string from the IsChecked flags, stores it in SelectedItems and shows the watermark
 * only when nothing is ticked. The checkbox handler then raises SelectionChanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ValleTra.CustomControls
{
    public partial class MultiSelectComboBox : UserControl
    {
        public static readonly DependencyProperty SourceItemsProperty =
            DependencyProperty.Register(nameof(SourceItems),
             typeof(IEnumerable<IMultiSelectComboboxSourceModel>), typeof(MultiSelectComboBox),
             new PropertyMetadata(null, OnSourceItemsChanged));

        /// <summary>
        /// SelectedItems is the output of FindCheckedItems, so any value set from outside is
        /// replaced at the next recompute.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty =
          DependencyProperty.Register(nameof(SelectedItems), typeof(string), typeof(MultiSelectComboBox),
              new PropertyMetadata("", OnSelectedItemsChanged));

        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register(nameof(Watermark), typeof(string), typeof(MultiSelectComboBox),
             new PropertyMetadata(null, OnWatermarkChanged));

        public MultiSelectComboBox()
        {
            InitializeComponent();

            // At construction the properties still hold their defaults, so later values reach the
            // inner controls only through the change callbacks.
            cb.ItemsSource = SourceItems;
            tbSelectedItems.Text = SelectedItems;
            tbWatermark.Text = Watermark;
        }

        public event RoutedEventHandler SelectionChanged;

        public IEnumerable<IMultiSelectComboboxSourceModel> SourceItems
        {
            get { return (IEnumerable<IMultiSelectComboboxSourceModel>)GetValue(SourceItemsProperty); }
            set
            {
                SetValue(SourceItemsProperty, value);
                // WPF bindings call SetValue directly and skip this setter, which is why
                // OnSourceItemsChanged also runs FindCheckedItems.
                FindCheckedItems();
            }
        }

        private static void OnSourceItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MultiSelectComboBox)
            {
                MultiSelectComboBox multiselectBox = d as MultiSelectComboBox;
                // A null collection is ignored, so the combo box keeps its previous items and the
                // text keeps its previous value.
                if (e.NewValue != null)
                {
                    multiselectBox.cb.ItemsSource = e.NewValue as IEnumerable<IMultiSelectComboboxSourceModel>;
                    multiselectBox.FindCheckedItems();
                }
            }
        }

        public string SelectedItems
        {
            get { return (string)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MultiSelectComboBox)
            {
                MultiSelectComboBox multiselectBox = d as MultiSelectComboBox;
                // A null string is ignored and the text block keeps its last text.
                if (e.NewValue != null)
                {
                    multiselectBox.tbSelectedItems.Text = e.NewValue as string;
                }
            }
        }

        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        private static void OnWatermarkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MultiSelectComboBox)
            {
                MultiSelectComboBox multiselectBox = d as MultiSelectComboBox;
                multiselectBox.tbWatermark.Text = e.NewValue as string;
            }
        }

        private void checkBox_Checked(object sender, RoutedEventArgs e)
        {
            FindCheckedItems();

            if (SelectionChanged != null)
                SelectionChanged(sender, e);
        }

        private void cb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection keeps the combo box from holding a single chosen row; ticking
            // checkboxes is the only way to select.
            cb.SelectedItem = null;
        }

        public void FindCheckedItems()
        {
            if (SourceItems != null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var item in SourceItems)
                {
                    // The first ticked name is appended bare and later ones get a ", " prefix, so
                    // ticked A, unticked B and ticked C give "A, C".
                    if (item.IsChecked == true && sb.Length == 0)
                    {
                        sb.Append(item.ItemName);
                    }
                    else if (item.IsChecked == true)
                    {
                        sb.Append(", " + item.ItemName);
                    }

                }
                SelectedItems = sb.ToString();
                // Setting the text here as well covers the case where SelectedItems did not
                // change, so its callback did not run.
                tbSelectedItems.Text = sb.ToString();
                if (sb.Length == 0)
                {
                    tbWatermark.Visibility = Visibility.Visible;
                }
                else
                {
                    tbWatermark.Visibility = Visibility.Collapsed;
                }
            }
        }
    }

    /// <summary>
    /// Each source item supplies the display name and the ticked state that FindCheckedItems reads.
    /// </summary>
    public interface IMultiSelectComboboxSourceModel
    {
        string ItemName { get; set; }
        bool IsChecked { get; set; }
    }
}
