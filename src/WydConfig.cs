/*
 * Holds the game client's settings and reads or writes them as a fixed binary record. The record
 * is fifteen 16-bit integers in declaration order, so Read and Save must list the fields in the
 * same sequence. BinaryReader and BinaryWriter use little-endian order, which gives a 30-byte
 * file. Both methods report any failure by returning false instead of throwing.
 */
using System;
using System.IO;
using System.Windows;
using System.Xml.Serialization;

namespace FentaLor
{
    public class WydConfig
    {
        public short Version { get; set; } = 1000;
        public short Resolution { get; set; } = 5;
        public short Animation { get; set; } = 1;
        public short Sound { get; set; } = 50;
        public short Music { get; set; } = 50;
        public short Server { get; set; } = 0;
        /// <summary>
        /// Starts at 0, below the range the setter enforces; only values that are assigned get
        /// clamped.
        /// </summary>
        private short _bright = 0;
        public short Bright
        { 
            get => _bright;
            set
            {
                // Clamps the value to 40..100: 20 is stored as 40, and 150 as 100.
                if (value < 40)
                    value = 40;

                if (value > 100)
                    value = 100;

                _bright = value;
            }
        }
        public short Cursor { get; set; } = 0;
        public short Demo { get; set; } = 0;
        /// <summary>
        /// ConfigViewModel treats 0 as full screen and 1 as window mode.
        /// </summary>
        public short Window { get; set; } = 0;
        public short Classic { get; set; } = 0;
        public short CameraRotate { get; set; } = 0;
        public short DxT { get; set; } = 0;
        public short KeyType { get; set; } = 0;
        /// <summary>
        /// ConfigViewModel maps 0 to reverse mode and 1 to normal mode.
        /// </summary>
        public short CameraView { get; set; } = 0;

        /// <summary>
        /// A file shorter than 30 bytes throws at the first missing field, and the method returns
        /// false, but the fields read before that point keep their new values.
        /// </summary>
        public bool Read(string path)
        {
            try
            {
                using (var filesystem = File.OpenRead(path))
                {
                    using (var binaryReader = new BinaryReader(filesystem))
                    {
                        Version = binaryReader.ReadInt16();
                        Resolution = binaryReader.ReadInt16();
                        Animation = binaryReader.ReadInt16();
                        Sound = binaryReader.ReadInt16();
                        Music = binaryReader.ReadInt16();
                        Server = binaryReader.ReadInt16();
                        // This goes through the clamp, so a stored 0 is read as 40.
                        Bright = binaryReader.ReadInt16();
                        Cursor = binaryReader.ReadInt16();
                        Demo = binaryReader.ReadInt16();
                        Window = binaryReader.ReadInt16();
                        Classic = binaryReader.ReadInt16();
                        CameraRotate = binaryReader.ReadInt16();
                        DxT = binaryReader.ReadInt16();
                        KeyType = binaryReader.ReadInt16();
                        CameraView = binaryReader.ReadInt16();
                    }
                    return true;
                }
            }
            catch { return false; }
        }

        public bool Save(string path)
        {
            try
            {
                // A resolution of 0 counts as none selected. The catch swallows the thrown
                // message, so the caller only sees false.
                if (Resolution == 0)
                    throw new Exception("Selecione uma resolução");

                // File.Create creates or truncates the file, and disposing the writer also closes
                // the stream.
                using (var binaryWriter = new BinaryWriter(File.Create(path)))
                {
                    binaryWriter.Write(Version);
                    binaryWriter.Write(Resolution);
                    binaryWriter.Write(Animation);
                    binaryWriter.Write(Sound);
                    binaryWriter.Write(Music);
                    binaryWriter.Write(Server);
                    binaryWriter.Write(Bright);
                    binaryWriter.Write(Cursor);
                    binaryWriter.Write(Demo);
                    binaryWriter.Write(Window);
                    binaryWriter.Write(Classic);
                    binaryWriter.Write(CameraRotate);
                    binaryWriter.Write(DxT);
                    binaryWriter.Write(KeyType);
                    binaryWriter.Write(CameraView);
                }
                return true;
            }
            catch { return false; }
        }
    }
}
