// Stand-in for WPFLocalizeExtension's LocalizeDictionary (the package is not served here): only
// the members that SelnoNor uses, and no WPF type, so view models can run without WPF.
using System.ComponentModel;
using System.Globalization;

namespace WPFLocalizeExtension.Engine
{
    /// <summary>
    /// Holds the culture that texts are read in. Setting Culture raises PropertyChanged, and every
    /// {lex:Loc} text then reads its key again.
    /// </summary>
    public class LocalizeDictionary : INotifyPropertyChanged
    {
        private CultureInfo _culture = CultureInfo.CurrentUICulture;

        public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

        public event PropertyChangedEventHandler PropertyChanged;

        public CultureInfo Culture
        {
            get { return _culture; }
            set
            {
                _culture = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Culture)));
            }
        }
    }
}
