/*
 * Exposes a WydConfig to the settings screen as bindable properties and saves it to Config.bin on
 * command. The config object is held by a ConfigModel. Every property reads and writes that object
 * directly and raises change notifications by name. Window and CameraView are each shown as two
 * radio-style booleans that map the values 0 and 1 onto a single field.
 */
using System;
using System.Windows;
using FentaLor.Model;

namespace FentaLor.ViewModel
{
    public class ConfigViewModel : BaseViewModel
    {
        public WydConfig WydConfig
        {
            get { return Model.Config; }
            // Raises changes for the dependent properties so that bindings read them again after
            // the config object is replaced.
            set
            {
                Model.Config = value;
                OnPropertyChanged("WydConfig");
                OnPropertyChanged("IsFullScreen");
                OnPropertyChanged("IsWindowMode");
                OnPropertyChanged("Brightness");
                OnPropertyChanged("Music");
                OnPropertyChanged("Sound");
                OnPropertyChanged("IsReverseMode");
            }
        }

        public int Resolution
        {
            get { return WydConfig.Resolution; }
            set
            {
                // The value is truncated to short: 70000 becomes 4464.
                WydConfig.Resolution = (short)value;
                OnPropertyChanged("Resolution");
            }
        }
        
        public bool IsFullScreen
        {
            get => WydConfig.Window == 0;
            set
            {
                // Setting true stores 0 and setting false stores 1, so unchecking full screen
                // switches to window mode.
                WydConfig.Window = (short)(!value ? 1 : 0);
                OnPropertyChanged("IsFullScreen");
            }
        }
        
        public bool IsWindowMode
        {
            get => WydConfig.Window == 1;
            set
            {
                // Setting false stores 0, which is the full-screen value.
                WydConfig.Window = (short)(value ? 1 : 0);
                OnPropertyChanged("IsWindowMode");
            }
        }

        public short Brightness
        {
            get { return WydConfig.Bright; }
            set
            {
                WydConfig.Bright = value;
                OnPropertyChanged("Brightness");
            }
        }
        public short Music
        {
            get { return WydConfig.Music; }
            set
            {
                WydConfig.Music = value;
                OnPropertyChanged("Music");
            }
        }

        public short Sound
        {
            get { return WydConfig.Sound; }
            set
            {
                WydConfig.Sound = value;
                OnPropertyChanged("Sound");
            }
        }

        public bool IsReverseMode
        {
            get => WydConfig.CameraView == 0;
            set
            {
                // Uses the same mapping as IsFullScreen: true stores 0 and false stores 1.
                WydConfig.CameraView = (short)(!value ? 1 : 0);
                OnPropertyChanged("IsReverseMode");
            }
        }

        public bool IsNormalMode
        {
            get => WydConfig.CameraView == 1;
            set
            {
                WydConfig.CameraView = (short)(value ? 1 : 0);
                OnPropertyChanged("IsNormalMode");
            }
        }

        public short Cursor
        {
            get { return WydConfig.Cursor; }
            set
            {
                WydConfig.Cursor = value;
                OnPropertyChanged("Cursor");
            }
        }

        public System.Windows.Input.ICommand SaveCommand { get; }

        /// <summary>
        /// The field is initialized before the constructor body runs, so the WydConfig setter there
        /// already has a model to write into.
        /// </summary>
        ConfigModel Model = new ConfigModel();

        /// <summary>
        /// The assignments below pass through the setters in order and normalize the fields.
        /// Brightness goes through the config's clamp. IsWindowMode runs before IsFullScreen, so a
        /// Window value of 2 first becomes 0 and then stays 0. For CameraView, a value of 2 becomes
        /// 1 after IsReverseMode, and IsNormalMode keeps it at 1.
        /// </summary>
        public ConfigViewModel(WydConfig config)
        {
            this.WydConfig = config;

            Resolution = this.WydConfig.Resolution;
            IsWindowMode = this.WydConfig.Window == 1;
            IsFullScreen = this.WydConfig.Window == 0;
            Brightness = this.WydConfig.Bright;
            Sound = this.WydConfig.Sound;
            Music = this.WydConfig.Music;
            IsReverseMode = this.WydConfig.CameraView == 0;
            IsNormalMode = this.WydConfig.CameraView == 1;
            Cursor = this.WydConfig.Cursor;

            // The command can always execute.
            this.SaveCommand = new RelayCommand(() => Save(), () => true);
        }
        private void Save()
        {
            try
            {
                // WydConfig.Save reports its failures, including a resolution of 0 (none
                // selected), by returning false, so those cases show the generic failure message.
                if (!WydConfig.Save("Config.bin"))
                {
                    MessageBox.Show("Falha ao salvar a configuração", "Erro", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                MessageBox.Show("Configuração salva", "Salvo com sucesso", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Falha ao salvar a configuração\n{ex.Message}", "Erro", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
