/*
 * One media entry that can be saved as JSON and bound in a view; with opt-in mode, only members
 * marked JsonProperty are serialized. The string constructor makes a DVD item titled by that
 * string, the FileInfo constructor makes a File item titled by the file name, and each gives a
 * fresh GUID id. The parameterless constructor leaves every member at its default.
 */
using System;
using System.IO;
using DesktopPlayer.Models.Interfaces;
using Newtonsoft.Json;
using Prism.Mvvm;

namespace DesktopPlayer.Models.Player
{
    [JsonObject(MemberSerialization.OptIn)]
    public class MediaItem : BindableBase
    {
        private double duration;
        private int number;
        /// <summary>
        /// Protected, so derived types can set the title without raising a change notification.
        /// </summary>
        protected string title;

        public MediaItem()
        {
        }

        public MediaItem(string source)
        {
            this.MediaItemType = MediaItemType.DVD;
            this.title = source;
            this.Source = source;
            // A DVD item has no FileInfo and a file item has no Source, so readers must check
            // MediaItemType before using either.
            this.Id = Guid.NewGuid().ToString();
        }

        public MediaItem(FileInfo fileInfo)
        {
            this.MediaItemType = MediaItemType.File;
            this.FileInfo = fileInfo;
            this.title = fileInfo.Name;
            this.Id = Guid.NewGuid().ToString();
        }

        [JsonProperty]
        public string Id { get; private set; }
        [JsonProperty]
        public MediaItemType MediaItemType { get; set; }
        [JsonProperty]
        public FileInfo FileInfo { get; private set; }
        [JsonProperty]
        public string Source { get; private set; }

        [JsonProperty]
        public double Duration
        {
            get
            {
                return this.duration;
            }

            set
            {
                this.duration = value;
                this.OnPropertyChanged(nameof(Duration));
            }
        }

        [JsonProperty]
        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                this.title = value;
                this.OnPropertyChanged(nameof(Title));
            }
        }

        [JsonProperty]
        public int Number
        {
            get
            {
                return this.number;
            }

            // Number notifies only on a real change, unlike Duration and Title, which notify on
            // every set, even with the same value.
            set 
            {
                if (value != this.number)
                {
                    this.number = value;
                    this.OnPropertyChanged(nameof(Number));
                } 
            }
        }
    }
}
