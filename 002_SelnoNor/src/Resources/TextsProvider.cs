/*
 * Supplies localized UI text for the window and view model. Each property looks up the resource
 * entry whose key equals its own name through WPFLocalizeExtension each time it is read, and the
 * class keeps no copy of the text. As a result, a string read after LocalizeDictionary's culture
 * changes is in the new language.
 */
using System.Windows;
using System.Windows.Markup;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

namespace SelnoNor.Resources
{
	public class TextsProvider
	{
		/// <summary>
		/// InputFile is the only instance member, so it needs a TextsProvider object; every other
		/// entry is read statically, as MainWindowViewModel does with TextsProvider.Files.
		/// </summary>
		public string InputFile => LocExtension.GetLocalizedValue<string>("InputFile", null, null);
		public static string SelectFile => LocExtension.GetLocalizedValue<string>("SelectFile", null, null);
		public static string DragDropInstructionText => LocExtension.GetLocalizedValue<string>("DragDropInstructionText", null, null);
		public static string DragDropDropHere => LocExtension.GetLocalizedValue<string>("DragDropDropHere", null, null);
		public static string DragDropBrowseButton => LocExtension.GetLocalizedValue<string>("DragDropBrowseButton", null, null);
		public static string ChangeCSPTo => LocExtension.GetLocalizedValue<string>("ChangeCSPTo", null, null);
		public static string ChangeCSP => LocExtension.GetLocalizedValue<string>("ChangeCSP", null, null);
		public static string MicrosoftEnhancedRSAandAESCryptographicProviderTag => LocExtension.GetLocalizedValue<string>("MicrosoftEnhancedRSAandAESCryptographicProviderTag", null, null);
		public static string MicrosoftSoftwareKeyStorageProviderTag => LocExtension.GetLocalizedValue<string>("MicrosoftSoftwareKeyStorageProviderTag", null, null);
		public static string Completed => LocExtension.GetLocalizedValue<string>("Completed", null, null);
		public static string CSPChanged => LocExtension.GetLocalizedValue<string>("CSPChanged", null, null);
		/// <summary>
		/// File and Files are joined into the save and open dialog filters, so their text must not
		/// contain '|', which separates filter parts.
		/// </summary>
		public static string File => LocExtension.GetLocalizedValue<string>("File", null, null);
		public static string PwDialogTitle => LocExtension.GetLocalizedValue<string>("PwDialogTitle", null, null);
		public static string PwDialogMessage => LocExtension.GetLocalizedValue<string>("PwDialogMessage", null, null);
		public static string PwDialogHeader => LocExtension.GetLocalizedValue<string>("PwDialogHeader", null, null);
		public static string PwDialogPlaceHolder => LocExtension.GetLocalizedValue<string>("PwDialogPlaceHolder", null, null);
		public static string PwDialogCancelButton => LocExtension.GetLocalizedValue<string>("PwDialogCancelButton", null, null);
		public static string Error => LocExtension.GetLocalizedValue<string>("Error", null, null);
		public static string PasswordIsTooShort => LocExtension.GetLocalizedValue<string>("PasswordIsTooShort", null, null);
		public static string IncorrectPassword => LocExtension.GetLocalizedValue<string>("IncorrectPassword", null, null);
		public static string Yes => LocExtension.GetLocalizedValue<string>("Yes", null, null);
		public static string No => LocExtension.GetLocalizedValue<string>("No", null, null);
		public static string Files => LocExtension.GetLocalizedValue<string>("Files", null, null);


	}
}
