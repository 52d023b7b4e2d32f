/*
 * Runs the main view model's language command with a full tag, a bare tag and a non-string, then
 * checks the language flags and the shared LocalizeDictionary culture.
 */
using SelnoNor.Resources;
using SelnoNor.ViewModels;
using WPFLocalizeExtension.Engine;
using Xunit;

namespace SelnoNor.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void ChangeLngChecksOnlyAnExactTagAndTextsFollow()
        {
            MainWindowViewModel vm = new MainWindowViewModel();

            vm.ChangeLngCommand.Execute("sk-SK");
            Assert.Equal((false, true, false), (vm.CzChecked, vm.SkChecked, vm.EnChecked));
            Assert.Equal("Áno", Texts.ResourceManager.GetString("Yes", LocalizeDictionary.Instance.Culture));

            // A bare "cs" is not matched as an exact tag, so only the English flag ends up
            // checked.
            vm.ChangeLngCommand.Execute("cs");
            Assert.Equal((false, false, true), (vm.CzChecked, vm.SkChecked, vm.EnChecked));

            // After a non-string parameter, the culture is still expected to be named cs.
            vm.ChangeLngCommand.Execute(42);
            Assert.Equal("cs", LocalizeDictionary.Instance.Culture.Name);
        }
    }
}
