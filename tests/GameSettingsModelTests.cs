/*
 * Checks that every settings field survives a write to and a read from the real settings.json
 * beside the test binaries, which the test overwrites.
 */
using launcher.MVVM.Model;
using Xunit;

namespace launcher.Tests
{
    public class GameSettingsModelTests
    {
        [Fact]
        public void WhatSaveWritesGetReadsNext()
        {
            GameSettingsModel.saveGameSettings(new GameSettingsModel
            {
                LauncherID = "ZGVtb18x",
                LauncherVersion = "1.0.0",
                LauncherApiURL = "http://127.0.0.1:8080/main/get/launcher/",
                GamePath = "C:\\Games\\GTA San Andreas",
                IsGameDownloaded = true,
                ServerID = 2
            });

            // A fresh object parsed from disk, not the one saved above, so each value really
            // passes through JSON.
            GameSettingsModel model = GameSettingsModel.getGameSettings();

            Assert.Equal("ZGVtb18x", model.LauncherID);
            Assert.Equal("1.0.0", model.LauncherVersion);
            Assert.Equal("http://127.0.0.1:8080/main/get/launcher/", model.LauncherApiURL);
            Assert.Equal("C:\\Games\\GTA San Andreas", model.GamePath);
            Assert.True(model.IsGameDownloaded);
            Assert.Equal(2, model.ServerID);
        }
    }
}
