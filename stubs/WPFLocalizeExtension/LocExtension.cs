// Stand-in for WPFLocalizeExtension's LocExtension (the package is not served here): the
// {lex:Loc Key} markup extension and the GetLocalizedValue that TextsProvider calls.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Providers;

[assembly: XmlnsDefinition("http://wpflocalizeextension.codeplex.com", "WPFLocalizeExtension.Extensions")]
[assembly: XmlnsDefinition("http://wpflocalizeextension.codeplex.com", "WPFLocalizeExtension.Providers")]
[assembly: XmlnsPrefix("http://wpflocalizeextension.codeplex.com", "lex")]

namespace WPFLocalizeExtension.Extensions
{
    /// <summary>
    /// {lex:Loc Key} binds to LocalizeDictionary.Instance.Culture and turns each culture into the
    /// key's text, so the text follows every language switch.
    /// </summary>
    public class LocExtension : MarkupExtension, IValueConverter
    {
        public LocExtension()
        {
        }

        public LocExtension(string key)
        {
            Key = key;
        }

        [ConstructorArgument("key")]
        public string Key { get; set; }

        /// <summary>
        /// Reads the key from the ResxLocalizationProvider defaults. A null targetCulture means
        /// LocalizeDictionary.Instance.Culture; target is not read here.
        /// </summary>
        public static T GetLocalizedValue<T>(string key, CultureInfo targetCulture, DependencyObject target)
        {
            return (T)ResxLocalizationProvider.GetLocalizedObject(key, targetCulture ?? LocalizeDictionary.Instance.Culture);
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            Binding binding = new Binding(nameof(LocalizeDictionary.Culture))
            {
                Source = LocalizeDictionary.Instance,
                Converter = this
            };
            return binding.ProvideValue(serviceProvider);
        }

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return GetLocalizedValue<object>(Key, (CultureInfo)value, null);
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
