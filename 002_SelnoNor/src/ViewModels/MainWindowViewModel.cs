/*
 * Loads a PKCS#12 file and rewrites it with a chosen CSP. The file is either picked in a dialog or
 * dropped on the window. LoadFileCommand runs SelectFileAsync, which sets InputPfxFile and
 * Password, checks the password, and fills _originalPkcs12Store. ChangeCspAndSaveCommand runs
 * ConvertAndSave, which builds _newPkcs12Store from that store and TargetCsp and writes it to a
 * user-chosen path with the same password. ChangeLngCommand switches the localization culture and
 * keeps the three language flags in step.
 */
using SelnoNor.Helpers;
using SelnoNor.Resources;
using ValleTra;
using Microsoft.Win32;
using Org.BouncyCastle.Pkcs;
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using WPFLocalizeExtension.Engine;

namespace SelnoNor.ViewModels
{
    public class MainWindowViewModel : BaseViewModel
    {
        public ICommand LoadFileCommand { get; set; }
        public ICommand ChangeCspAndSaveCommand { get; set; }
        public ICommand ChangeLngCommand { get; set; }


        private string _inputPfxFile;
        private string _outputPfxFile;
        private string _password;
        private string _targetCsp;
        private bool _czChecked;
        private bool _skChecked;
        private bool _enChecked;
        /// <summary>
        /// The original store is filled by LoadPfxToPkcs12Store. The new store is the result of
        /// PKCS12.ChangeCsp, set by SetCsp just before saving.
        /// </summary>
        Pkcs12Store _originalPkcs12Store;
        Pkcs12Store _newPkcs12Store;

        /// <summary>
        /// Starts true so the drop area shows before any file is loaded; a successful
        /// SelectFileAsync sets it false.
        /// </summary>
        private bool _dragAndDropVisible = true;
        public MainWindowViewModel()
        {
            InitCommands();
            // Starts from the current culture's tag. Any tag other than cs-CZ or sk-SK sets
            // EnChecked; for example, de-DE does.
            ChangeLng(CultureInfo.CurrentCulture.IetfLanguageTag);
        }
        

    public string InputPfxFile
        {
            get
            {
                return _inputPfxFile;
            }
            set
            {
                _inputPfxFile = value;
                OnPropertyChanged(nameof(InputPfxFile));
            }
        }
        public string OutputPfxFile
        {
            get
            {
                return _outputPfxFile;
            }
            set
            {
                _outputPfxFile = value;
                OnPropertyChanged(nameof(OutputPfxFile));
            }
        }
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }
        /// <summary>
        /// TargetCsp is only ever set through this setter, so it must be set from outside before
        /// ConvertAndSave hands it to PKCS12.ChangeCsp.
        /// </summary>
        public string TargetCsp
        {
            get
            {
                return _targetCsp;
            }
            set
            {
                _targetCsp = value;
                OnPropertyChanged(nameof(TargetCsp));
            }
        }
        public bool DragAndDropVisible
        {
            get
            {
                return _dragAndDropVisible;
            }
            set
            {
                _dragAndDropVisible = value;
                OnPropertyChanged(nameof(DragAndDropVisible));
            }
        }

        public bool CzChecked
        {
            get
            {
                return _czChecked;
            }
            set
            {
                _czChecked = value;
                OnPropertyChanged(nameof(CzChecked));
            }
        }
        public bool SkChecked
        {
            get
            {
                return _skChecked;
            }
            set
            {
                _skChecked = value;
                OnPropertyChanged(nameof(SkChecked));
            }
        }
        public bool EnChecked
        {
            get
            {
                return _enChecked;
            }
            set
            {
                _enChecked = value;
                OnPropertyChanged(nameof(EnChecked));
            }
        }

        /// <summary>
        /// With a non-empty preselected path, as from a drop, the open dialog is skipped. If the
        /// dialog is cancelled, InputPfxFile keeps its earlier value, so a file already loaded is
        /// checked and loaded again with the stored Password.
        /// </summary>
        private async Task SelectFileAsync(object preselected = null)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog()
            {
                AddExtension = true,
                Filter = TextsProvider.Files + " PKCS#12|*.pfx;*.p12",
                DefaultExt = ".pfx"
            };
            // preselected must be null or a string, because it is cast before use.
            if ((!string.IsNullOrEmpty((string)preselected) || openFileDialog.ShowDialog() == true))
            {
                InputPfxFile = (preselected != null) ? (string)preselected : openFileDialog.FileName;
                if (!await AskForPasswordAsync())
                {
                    PasswordInputIsEmpty();
                    return;
                }
            }

            // Also reached after a cancelled dialog; with no earlier path, loading stops here.
            if (string.IsNullOrEmpty(InputPfxFile)) return;

                // Repeats until the file opens with Password or the user declines or cancels a retry.
                while (!TestPassword())
                {
                  
                // Yes asks for the password again; No clears the path and stops.
                if (await MsgDialogs.MsgQuestion(TextsProvider.Error, TextsProvider.IncorrectPassword, TextsProvider.Yes, TextsProvider.No))
                    {
                        // A cancel clears the path and stops loading, as above, so a null Password
                        // never reaches LoadPfx.
                        if (!await AskForPasswordAsync())
                        {
                            PasswordInputIsEmpty();
                            return;
                        }
                    }
                    else
                    {
                        PasswordInputIsEmpty();
                        return;
                    }
                }

            LoadPfxToPkcs12Store();
            DragAndDropVisible = false;

        }
        private void LoadPfxToPkcs12Store()
        {
            // Runs only after TestPassword has succeeded with the same path and Password.
            _originalPkcs12Store = PKCS12.LoadPfx(InputPfxFile, Password);
        }
        private void PasswordInputIsEmpty()
        {
            // An empty path makes the canExecute of ChangeCspAndSaveCommand false and lets the
            // window show the drop area again.
            InputPfxFile = "";
        }
        private async Task<bool> AskForPasswordAsync()
        {
            string output = await MsgDialogs.PwdDialog(TextsProvider.PwDialogTitle, TextsProvider.PwDialogMessage, TextsProvider.PwDialogHeader, TextsProvider.PwDialogPlaceHolder, "OK", TextsProvider.PwDialogCancelButton,4);

            Password = output;
            // Only null, meaning a cancelled dialog, returns false; an empty string still counts
            // as an answer.
            return output != null;

        }

        /// <summary>
        /// Opens the file with X509Certificate2 only as a check and disposes it at once. Any
        /// exception, such as a wrong password or a missing or unreadable file, yields false.
        /// </summary>
        public bool TestPassword()
        {
            try
            {
                using X509Certificate2 test = new X509Certificate2(InputPfxFile, Password);
                return true;

            }
            catch (Exception)
            {
                return false;
            }

        }


        private async Task ConvertAndSave()
        {
            
            SaveFileDialog saveFileDialog = new SaveFileDialog()
            {
                AddExtension = true,
                Filter = TextsProvider.File + " PFX|*.pfx|"+TextsProvider.File + " P12|*.p12",
                DefaultExt = ".pfx",
                OverwritePrompt = true

            };

            // Cancelling the save dialog leaves the stores and OutputPfxFile unchanged.
            if (saveFileDialog.ShowDialog() != true)
            {
                return;
            }
            OutputPfxFile = saveFileDialog.FileName;

            // SetCsp must run first, because SaveToPfx writes _newPkcs12Store. The output is
            // protected with the same Password that opened the input.
            SetCsp();
            SaveToPfx();
            await MsgDialogs.MsgInfo(TextsProvider.Completed, TextsProvider.CSPChanged, "OK");
        }

        void SaveToPfx() => PKCS12.SaveToPfx(_newPkcs12Store, Password, OutputPfxFile, 2000);
        void SetCsp() => _newPkcs12Store = PKCS12.ChangeCsp(_originalPkcs12Store, TargetCsp);

        public void HandleDropPreview(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {

                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                // Accepts only a single file ending in .pfx or .p12, in any letter case. Two
                // files, or a file such as report.pdf, get no drop effect.
                if (files.Length > 1 || (files[0].ToLower().EndsWith(".pfx") == false && files[0].ToLower().EndsWith(".p12") == false))
                {
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                }

            }
            else
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Takes the first dropped path, brings the window to the front, and loads the file through
        /// SelectFileAsync without the open dialog.
        /// </summary>
        public async Task HandleDrop(object sender, DragEventArgs e, Window windowSender)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            string file = files[0];
            InputPfxFile = file;
            windowSender.Activate();
            await SelectFileAsync(file);
        }

        private void ChangeLng(object lng)
        {

            // Ignores null or non-string command parameters.
            if (lng == null || !(lng is string)) return; 
            // new CultureInfo throws for a tag it does not recognize.
            LocalizeDictionary.Instance.Culture = new CultureInfo((string)lng);
               ChangeLanguageChecked();
        }
        private void ChangeLanguageChecked()
        {
            // All flags are cleared first, so exactly one is true afterwards.
            CzChecked = false;
            EnChecked = false;
            SkChecked = false;
            switch (LocalizeDictionary.Instance.Culture.IetfLanguageTag)
            {
                case "cs-CZ":
                    CzChecked = true;
                    break;
                case "sk-SK":
                    SkChecked = true;
                    break;
                default:
                    EnChecked = true;
                    break;
            }
        }

        void InitCommands()
        {
           
            LoadFileCommand = new GenericCommandAsync(SelectFileAsync);
            // Enabled only while InputPfxFile is non-empty.
            ChangeCspAndSaveCommand = new GenericCommandAsync(ConvertAndSave, () => { return !string.IsNullOrEmpty(InputPfxFile); });
            ChangeLngCommand = new GenericCommand(ChangeLng);

        }
    }
}
