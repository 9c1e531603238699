/*
 * Drives the launcher window: it checks which updates the client needs, downloads and unpacks them
 * one at a time, then lets the user start the game, the fixer or the settings dialog. Activate
 * reads Config.bin on a worker task, fills UpdateList and sets IsUpdateChecked. Update attaches
 * the WebClient handlers and calls DownloadNextFile. Each completion unpacks the archive, saves
 * that item's version to Config.bin and calls DownloadNextFile again until the list is empty. Most
 * properties forward to the shared MainWindowModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Input;
using FentaLor.Model;
using MaterialDesignThemes.Wpf;
using System.Threading.Tasks;

namespace FentaLor.ViewModel
{
	public class MainWindowViewModel : BaseViewModel
    {

        private bool closeTrigger;
        /// <summary>
        /// Raises a change notification on set. Fixer, Play and each failing update step set it to
        /// true.
        /// </summary>
        public bool CloseTrigger
        {
            get { return closeTrigger; }
            set
            {
                closeTrigger = value;
                OnPropertyChanged("CloseTrigger");
            }
        }

        /// <summary>
        /// Pending updates in order. The list is null until Activate fills it, and it shrinks as
        /// DownloadNextFile removes each item it starts.
        /// </summary>
        public ObservableCollection<UpdateItem> UpdateList { get; set; }
        public MainWindowModel Model { get; } = new MainWindowModel();
        public WebClient webClient { get; } = new WebClient();
        public Logger Log { get; } = new Logger();
        public WydConfig WydConfig { get; }

		public UpdateItem ActualItem
		{
			get { return Model.ActualItem; }
			set
			{
				Model.ActualItem = value;
				OnPropertyChanged("ActualItem");
				OnPropertyChanged("StageDescription");
			}
		}


		public ICommand UpdateCommand { get; }
		public ICommand ActivateCommand { get; }
		public ICommand ConfigCommand { get; }
		public ICommand PlayCommand { get; }
		public ICommand CloseCommand { get; }
        public ICommand FixerCommand { get; }

		public bool IsUpdating
		{
			get { return Model.IsUpdating; }
			set
			{
				Model.IsUpdating = value;
				OnPropertyChanged("IsUpdating");
			}
		}

		/// <summary>
		/// Computed from UpdateList rather than stored, so it returns 0 before the list exists and
		/// raises no notification of its own.
		/// </summary>
		public int RemainingFiles
        {
            get
            {
                if (UpdateList == null)
                    return 0;

                return UpdateList.Count;
            }
        }

		public int ActualFileProgress
		{
			get { return Model.ActualFileProgress; }
			set
			{
				Model.ActualFileProgress = value;
				OnPropertyChanged("ActualFileProgress");
			}
		}
		public string StageDescription
		{
			get { return Model.StageDescription; }
			set
			{
				Model.StageDescription = value;
                Log.Log(value);
				OnPropertyChanged("StageDescription");
			}
		}
		public string DownloadSpeed
		{
			get { return Model.DownloadSpeed; }
			set
			{
				Model.DownloadSpeed = value;
				OnPropertyChanged("DownloadSpeed");
			}
		}

        /// <summary>
        /// Shows the percentage of finished files, forced to 100 once IsUpdated is set. The zero
        /// guard keeps the division defined. For example, 3 of 4 files gives 75, and 2 of 3 gives
        /// 66 because the cast truncates.
        /// </summary>
        public int TotalProgress
        {
            get
            {
                if (IsUpdated)
                    return 100;

                var actualTotal = TotalToUpdate;

                if (actualTotal == 0)
                    actualTotal = 1;


                return (int)((float)UpdatedFiles / actualTotal * 100);
            }
        }

        public DateTime LastUpdateTime
        {
            get { return Model.LastUpdateTime; }
            set
            {
                Model.LastUpdateTime = value;
                OnPropertyChanged("LastUpdateTime");
            }
        }
        public DateTime StartedAt
        {
            get { return Model.StartedAt; }
            set
            {
                Model.StartedAt = value;
                OnPropertyChanged("StartedAt");
            }
        }

        /// <summary>
        /// Also raises IsUpdated and IsUpdating, because CanPlay and CanUpdate read these flags
        /// together.
        /// </summary>
        public bool IsUpdateChecked
        {
            get { return Model.IsUpdateChecked; }
            set
            {
                Model.IsUpdateChecked = value;
                OnPropertyChanged("IsUpdateChecked");
                OnPropertyChanged("IsUpdated");
                OnPropertyChanged("IsUpdating");
            }
        }
        /// <summary>
        /// Setting true pins UpdatedFiles and TotalToUpdate to 1 and the file bar to 100, so every
        /// progress display reads complete, and it clears IsUpdating.
        /// </summary>
        public bool IsUpdated
        {
            get { return Model.IsUpdated; }
            set
            {
                Model.IsUpdated = value;
                if (value)
                {
                    UpdatedFiles = 1;
                    TotalToUpdate = 1;
                    IsUpdating = false;
                    ActualFileProgress = 100;
                    Log.Log("O cliente está pronto para ser usado");
                }
                OnPropertyChanged("IsUpdated");
                OnPropertyChanged("IsUpdateChecked");
            }
        }

		public long LastByteReceived
		{
			get { return Model.LastBytesReceived; }
			set
			{
				Model.LastBytesReceived = value;
				OnPropertyChanged("LastByteReceived");
			}
		}

        /// <summary>
        /// Zero is stored as 1, so TotalProgress never divides by zero.
        /// </summary>
        public int TotalToUpdate
        {
            get { return Model.TotalToUpdate; }
            set
            {
                if (value == 0)
                    value = 1;
                Model.TotalToUpdate = value;
                OnPropertyChanged("TotalToUpdate");
            }
        }

		public int UpdatedFiles
		{
			get { return Model.UpdatedFiles; }
			set
			{
				Model.UpdatedFiles = value;
				OnPropertyChanged("UpdatedFiles");
				OnPropertyChanged("TotalProgress");
			}
		}

		/// <summary>
		/// Copies the value into WydConfig.Version, cast to short, so the next Save writes it to
		/// Config.bin.
		/// </summary>
		public int Version
		{
			get { return Model.Version; }
			set
			{
				Model.Version = value;
                WydConfig.Version = (short)value;
				OnPropertyChanged("Version");
			}
		}

		/// <summary>
		/// Registers a process-wide handler that only logs the message of an unhandled exception.
		/// The commands are built before WydConfig, but their delegates only read it when they run.
		/// </summary>
		public MainWindowViewModel()
        {
            Log.Log("Aplicação foi iniciada");
            AppDomain.CurrentDomain.UnhandledException += delegate (object sender, UnhandledExceptionEventArgs b)
            {
                Exception e = (Exception)b.ExceptionObject;
                Log.Log("MyHandler caught : " + e.Message);
            };

			UpdateCommand = new RelayCommand(Update, CanUpdate);
			ActivateCommand = new RelayCommand(Activate, () => true);
			ConfigCommand = new RelayCommand(Config, CanConfig);
			PlayCommand = new RelayCommand(Play, CanPlay);
            WydConfig = new WydConfig();
            CloseCommand = new RelayCommand(Close, () => true);
            FixerCommand = new RelayCommand(Fixer, () => !IsUpdating);

            
            Log.Log("Aplicação MainWindowView ctor ok");
        }

        /// <summary>
        /// Asks for confirmation, then starts the fixer from the working directory and requests
        /// closing. A failed launch is logged, and the window stays open.
        /// </summary>
        private void Fixer()
        {
            Log.Log("Solicitado o fixer");
            var result = MessageBox.Show("Deseja realmente abrir o Renvador Fixer?", "Tem certeza?", MessageBoxButton.YesNo, MessageBoxImage.Question);

            if (result == MessageBoxResult.Yes)
            {
                try
                {
                    Process.Start("Renvador Fixer.exe");
                    CloseTrigger = true;
                }
                catch (Exception e)
                {
                    Log.LogException(e, "Fixer");
                }
            }
        }

        private void Close()
        {
            Log.Log("A aplicação foi finalizada");
            Log.Dispose();
        }

        /// <summary>
        /// If Process.Start throws, the error is logged and the launcher stays open.
        /// </summary>
        private void Play()
        {
            try
            {
                Log.Log("Botão jogar apertado");
                Process.Start("Renvador.exe");
                CloseTrigger = true;
            }
            catch (Exception e)
            {
                Log.LogException(e, "Play");
            }
        }

        /// <summary>
        /// Play needs a finished check and a client with no pending updates.
        /// </summary>
        private bool CanPlay()
        {
            return IsUpdated && IsUpdateChecked;
            
        }

        /// <summary>
        /// The check runs on a thread-pool task, so the caller returns at once. Any exception is
        /// logged and IsUpdateChecked stays false, which keeps Update and Play disabled.
        /// </summary>
        private async void Activate()
        {
            this.Log.Log("Activate called");
            this.StageDescription = "Checando se há atualizações, aguarde...";
            await Task.Run(() =>
            {
                try
                {
                    // A failed read only warns the user, and the check goes on with whatever
                    // version WydConfig holds.
                    if (!this.WydConfig.Read("Config.bin"))
                    {
                        MessageBox.Show("O arquivo de configuração do cliente estava corrompido ou não existia. É recomendado executar o Fixer");
                    }

                    this.Log.Log($"Cliente com a versão {WydConfig.Version}");
                    // UpdateChecker works from the stored version. That is why each completed file
                    // saves its version back to Config.bin.
                    UpdateList = UpdateChecker.GetUpdateList(WydConfig.Version).ToObservableCollection();

                    if (RemainingFiles == 0)
                    {
                        IsUpdated = true;
                        StageDescription = "Seu cliente está pronto para jogar";
                    }
                    else
                    {
                        StageDescription = "Há atualizações disponíveis";
                        Log.Log("Há atualizações disponíveis para serem feitas");
                    }

                    // Set last, so the commands enable only after UpdateList and IsUpdated are in
                    // place.
                    IsUpdateChecked = true;
                }
                catch (Exception e)
                {
                    Log.LogException(e, "Activate");
                }
            });

        }

        /// <summary>
        /// Opens the settings view in the DialogHost named RootDialog and hands it WydConfig. The
        /// await completes when the dialog closes.
        /// </summary>
        private async void Config()
		{
            var view = new ConfigWindow();
			view.DataContext = new ConfigViewModel(WydConfig);
            this.Log.Log("Configuração aberta");
			await DialogHost.Show(view, "RootDialog");
		}

		private bool CanConfig()
		{
			return !IsUpdating;
		}

		/// <summary>
		/// Requires a finished check. After that, updating is allowed when no run is active or the
		/// client is already marked updated.
		/// </summary>
		private bool CanUpdate()
		{
            if (!IsUpdateChecked)
				return false;

		    return !IsUpdating || this.IsUpdated;

				
		}

		/// <summary>
		/// TotalToUpdate is read before anything is removed, so progress counts against the
		/// starting size. For example, 4 pending files gives 25 points per finished file.
		/// </summary>
		private void Update()
		{
			UpdatedFiles = 0;
			webClient.DownloadFileCompleted += WebClient_DownloadFileCompleted;
			webClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
            TotalToUpdate = RemainingFiles; // we will try to download all!
			IsUpdating = true;
            DownloadNextFile(); // start For real
        }
		/// <summary>
		/// One step of the download loop. With the list empty it marks the client updated.
		/// Otherwise it starts the first item asynchronously and returns, and the completion
		/// handler calls back here.
		/// </summary>
		private void DownloadNextFile()
		{
            if (RemainingFiles == 0)
            {
                IsUpdated = true;
                StageDescription = "Seu cliente está atualizado";
                return;
            }
			var actualItem = UpdateList.First();
			ActualItem = actualItem;
			// The archive is saved in the working directory under the last segment of its URL, the
			// same name the completion handler unpacks and deletes.
			webClient.DownloadFileAsync(new Uri(actualItem.Url), Path.GetFileName(actualItem.Url));
            Log.Log($"Iniciado o download do update {actualItem.Url}. {UpdatedFiles}/{TotalToUpdate}");
            UpdateList.Remove(actualItem);
			// Both timestamps restart for each file: StartedAt feeds the average speed, and
			// LastUpdateTime feeds the 500 ms gate in the progress handler.
			LastUpdateTime = DateTime.Now;
            StartedAt = DateTime.Now;
			StageDescription = "Baixando o arquivo " + Path.GetFileName(actualItem.Url);
		}

		/// <summary>
		/// Picks a 1024-based unit from the floor of log base 1024 and rounds to one decimal. For
		/// example, 1536 gives place 1 and 1536 / 1024 = 1.5, so "1.5 KB". Zero is handled first,
		/// since Log(0) gives negative infinity. The sign is put back after working on the absolute
		/// value.
		/// </summary>
		private string BytesToString(long byteCount)
		{
			string[] suf = { "B", "KB", "MB", "GB", "TB", "PB", "EB" }; //Longs run out around EB
			if (byteCount == 0)
				return "0" + suf[0];
			long bytes = Math.Abs(byteCount);
			int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
			double num = Math.Round(bytes / Math.Pow(1024, place), 1);
			return (Math.Sign(byteCount) * num).ToString(CultureInfo.InvariantCulture) + " " + suf[place];
		}
		/// <summary>
		/// Events within 500 ms of LastUpdateTime are dropped. Speed is bytes received divided by
		/// whole seconds since the file started, and it is skipped under one second. For example,
		/// 3,000,000 bytes after 3 s shows "976.6 KB/seg".
		/// </summary>
		private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
            TimeSpan actualElapsedTime = DateTime.Now - LastUpdateTime;
            if (actualElapsedTime.TotalMilliseconds < 500)
                return;
            TimeSpan totalElapsedTime = DateTime.Now - Model.StartedAt;
            var seconds = (long) totalElapsedTime.TotalSeconds;
            if (seconds != 0)
            {
			    var speed = e.BytesReceived / seconds;

			    DownloadSpeed = BytesToString(e.BytesReceived) + " / " + BytesToString(e.TotalBytesToReceive) + " (" + BytesToString(speed) + "/seg)";
            }
			ActualFileProgress = e.ProgressPercentage;
		}
		private string GetSpeedBand(int index)
		{
			string[] suf = { "", "B", "K", "M", "G", "T" };
			if (index >= suf.Length)
				index = suf.Length - 1;
			return suf[index];
		}
		/// <summary>
		/// A cancelled or failed transfer deletes the partial file and closes the launcher, so no
		/// later file is attempted.
		/// </summary>
		private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			string file = Path.GetFileName(ActualItem.Url);
			if (e.Cancelled || e.Error != null)
			{
				this.Log.Log($"Houve uma falha ao baixar o arquivo {file}: {e.Error?.Message}");
				MessageBox.Show($"Houve uma falha ao baixar o arquivo {file}. O update não pode continuar\n{e.Error?.Message}");
				File.Delete(file);
				this.CloseTrigger = true;
				return;
			}
			StageDescription = "Descompactando o arquivo " + Path.GetFileName(ActualItem.Url);
			this.Log.Log("Descompactando o arquivo");

			try
			{
				Compressor.Decompress(file, Directory.GetCurrentDirectory());
			}
			catch(Exception x)
			{
				this.Log.LogException(x, "WebClient_DownloadFileCompleted");
				this.Log.Log("Houve uma falha ao descompactar o arquivo " + file);
				MessageBox.Show("Houve uma falha ao descompactar o arquivo " + file + ". O update não pode continuar");
				this.CloseTrigger = true;
				return;
			}
			finally
			{
				// The archive is deleted whether or not unpacking succeeded.
				File.Delete(file);
			}
			// Saving after each file means an interrupted run leaves Config.bin at the last
			// version that was fully unpacked.
			Version = ActualItem.Version; 
			if (!WydConfig.Save("Config.bin"))
			{
				this.Log.Log($"Houve uma falha ao salvar a versão nova {this.Version}");
				MessageBox.Show("Houve uma falha ao salvar a versão nova no Config.bin. O update não pode continuar");
				this.CloseTrigger = true;
				return;
			}
			this.Log.Log($"Salvando configurações da versão nova {this.Version}");
			LastUpdateTime = new DateTime();
			LastByteReceived = 0;
			DownloadNextFile();
			// Runs after DownloadNextFile returns. That call only starts the next transfer, so the
			// count rises before the next completion arrives.
			UpdatedFiles++;
		}

	}
	
	
}
