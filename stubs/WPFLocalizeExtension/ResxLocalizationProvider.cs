// Stand-in for WPFLocalizeExtension's ResxLocalizationProvider (the package is not served here):
// only the two attached properties that SelnoNor sets, and the lookup behind LocExtension.
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;

namespace WPFLocalizeExtension.Providers
{
    /// <summary>
    /// DefaultAssembly and DefaultDictionary name the .resx that keys are read from, for example
    /// "SelnoNor" and "Texts" for the resource SelnoNor.Resources.Texts. The last values set on
    /// any element apply to the whole program, so they are set once, on the window, before its
    /// texts.
    /// </summary>
    public static class ResxLocalizationProvider
    {
        public static readonly DependencyProperty DefaultAssemblyProperty =
            DependencyProperty.RegisterAttached("DefaultAssembly", typeof(string), typeof(ResxLocalizationProvider),
                new PropertyMetadata(null, OnDefaultChanged));

        public static readonly DependencyProperty DefaultDictionaryProperty =
            DependencyProperty.RegisterAttached("DefaultDictionary", typeof(string), typeof(ResxLocalizationProvider),
                new PropertyMetadata(null, OnDefaultChanged));

        private static string _defaultAssembly;
        private static string _defaultDictionary;
        private static ResourceManager _resourceManager;

        public static string GetDefaultAssembly(DependencyObject obj) => (string)obj.GetValue(DefaultAssemblyProperty);
        public static void SetDefaultAssembly(DependencyObject obj, string value) => obj.SetValue(DefaultAssemblyProperty, value);
        public static string GetDefaultDictionary(DependencyObject obj) => (string)obj.GetValue(DefaultDictionaryProperty);
        public static void SetDefaultDictionary(DependencyObject obj, string value) => obj.SetValue(DefaultDictionaryProperty, value);

        private static void OnDefaultChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == DefaultAssemblyProperty)
            {
                _defaultAssembly = (string)e.NewValue;
            }
            else
            {
                _defaultDictionary = (string)e.NewValue;
            }
            _resourceManager = null;
        }

        /// <summary>
        /// Reads a key in the given culture, falling back like any .resx lookup. Null while the
        /// defaults are not both set, or when no resource of the assembly ends in the dictionary's
        /// name.
        /// </summary>
        internal static object GetLocalizedObject(string key, CultureInfo culture)
        {
            if (_resourceManager == null && _defaultAssembly != null && _defaultDictionary != null)
            {
                Assembly assembly = Assembly.Load(_defaultAssembly);
                string resourceName = assembly.GetManifestResourceNames()
                    .FirstOrDefault(name => name.EndsWith("." + _defaultDictionary + ".resources"));
                if (resourceName != null)
                {
                    _resourceManager = new ResourceManager(resourceName.Substring(0, resourceName.Length - ".resources".Length), assembly);
                }
            }
            return _resourceManager?.GetObject(key, culture);
        }
    }
}
