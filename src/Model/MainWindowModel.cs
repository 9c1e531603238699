/*
 * Plain state behind the main window view model: update progress counters, download timing and
 * speed text, client version and the item being fetched. It holds no logic; the view model raises
 * every change notification.
 */
using System;

namespace FentaLor.Model
{
	public class MainWindowModel
	{
		// there is null defaults
		public string StageDescription { get; set; }
		public string DownloadSpeed { get; set; }
		public int ActualFileProgress { get; set; }
		public bool IsUpdating { get; set; }
		public int UpdatedFiles { get; set; }
		public bool IsUpdated { get; set; }
        public bool IsUpdateChecked { get; set; }
		public int TotalToUpdate { get; set; }
		public int Version { get; set; }

		public DateTime LastUpdateTime { get; set; }
		public long LastBytesReceived { get; set; }
        public DateTime StartedAt { get; set; }

		public UpdateItem ActualItem { get; set; }
    }
}
