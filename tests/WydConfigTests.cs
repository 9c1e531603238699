/*
 * Tests that WydConfig saves all fifteen settings to Config.bin and reads them back, and that an
 * invalid save or a missing file is reported as false.
 */
using System;
using System.IO;
using Xunit;

namespace FentaLor.Tests
{
    public class WydConfigTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty current
        /// folder, where the relative Config.bin path resolves.
        /// </summary>
        public WydConfigTests()
        {
            Environment.CurrentDirectory = TempFolder.Create();
        }

        /// <summary>
        /// Lists the fields in a fixed order so that Assert.Equal compares them pairwise.
        /// </summary>
        private static short[] Fields(WydConfig c) => new[]
        {
            c.Version, c.Resolution, c.Animation, c.Sound, c.Music, c.Server, c.Bright, c.Cursor,
            c.Demo, c.Window, c.Classic, c.CameraRotate, c.DxT, c.KeyType, c.CameraView
        };

        [Fact]
        public void Save_then_Read_gives_every_setting_back()
        {
            // Every field gets a distinct value, so a swapped or dropped field shows up as a
            // mismatch.
            var saved = new WydConfig
            {
                Version = 1003, Resolution = 2, Animation = 3, Sound = 4, Music = 5, Server = 6, Bright = 70, Cursor = 8,
                Demo = 9, Window = 10, Classic = 11, CameraRotate = 12, DxT = 13, KeyType = 14, CameraView = 15
            };
            Assert.True(saved.Save("Config.bin"));

            var read = new WydConfig();
            Assert.True(read.Read("Config.bin"));
            Assert.Equal(Fields(saved), Fields(read));
        }

        [Fact]
        public void Save_refuses_resolution_zero_and_Read_of_a_missing_file_fails()
        {
            // Resolution zero makes Save return false without creating the file, so the following
            // Read finds no file and also fails.
            Assert.False(new WydConfig { Resolution = 0 }.Save("Config.bin"));
            Assert.False(File.Exists("Config.bin"));
            Assert.False(new WydConfig().Read("Config.bin"));
        }
    }
}
