/*
 * Runs the game's data code in this process, with its file locations moved into a fresh temporary
 * folder for each test. xUnit builds a new instance per test, so the field initialisers capture
 * the current data path, resources path and culture, and the constructor creates the Res/Tables
 * folder. Dispose puts those values back, resets the platform and deletes the folder. Table writes
 * a CSV into that folder and points the resources path at it. The tests load settings under a
 * comma-decimal culture, build the Android content URI, read and merge tables, and restart the
 * online-award countdown.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using sg.gf.mina.Entity;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The data tables, the local settings file and the game's global state, called directly in this process.
    public class DataTests : IDisposable
    {
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "fishing-data-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured before the constructor body changes Engine.DataPath, so Dispose can restore
        /// these process-wide values for later tests.
        /// </summary>
        readonly string m_dataPath = Engine.DataPath;
        readonly string m_resourcesPath = Engine.ResourcesPath;
        readonly CultureInfo m_culture = Thread.CurrentThread.CurrentCulture;

        public DataTests()
        {
            // Created up front so Table can write into it at once.
            Directory.CreateDirectory(Path.Combine(m_dir, "Res", "Tables"));
            Engine.DataPath = m_dir;
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = m_culture;
            Engine.DataPath = m_dataPath;
            Engine.ResourcesPath = m_resourcesPath;
            // Set to LinuxPlayer rather than restored from a captured value, which undoes the
            // Android test's change of platform.
            Application.platform = RuntimePlatform.LinuxPlayer;
            Directory.Delete(m_dir, true);
        }

        // A table of the game's form (a title row, a row of field names, then the rows) in the folder Resources reads.
        string Table(params string[] rows)
        {
            // A fresh name per call, so one test can write several tables without one overwriting
            // another.
            string name = "t" + Guid.NewGuid().ToString("N");
            // Rows are joined with CRLF and the file ends with one: Table("a", "b") writes a,
            // CRLF, b, CRLF.
            File.WriteAllText(Path.Combine(m_dir, "Res", "Tables", name + ".csv"), string.Join("\r\n", rows) + "\r\n");
            Engine.ResourcesPath = m_dir;
            return name;
        }

        [Fact]
        public void SettingsReadTheirDefaultsOnACommaLocaleAndAfterTheFileWentAway()
        {
            // A soundManager with its AudioSource is in the scene while the settings load; finally
            // destroys it so it does not outlast the test.
            GameObject sound = new GameObject("soundManager");
            sound.AddComponent<AudioSource>();
            sound.AddComponent<soundManager>();
            try
            {
                // de-DE writes 0.5 as 0,5, so these assertions show the volumes are read, and
                // later written, with a point whatever the culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                localData settings = new localData();
                settings.loadUserSetting();
                // The folder holds no localData.xml yet, so this first load yields the 0.5
                // defaults.
                Assert.Equal(0.5f, gameInfo.getInstance().SetInfo.GameVolum);
                Assert.Equal(0.5f, gameInfo.getInstance().SetInfo.SoundEffectVolum);

                // the loading scene reads them again after the file was removed: the defaults are written anew
                File.Delete(Path.Combine(m_dir, "localData.xml"));
                settings.loadUserSetting();
                Assert.Contains("<gameVolum>0.5</gameVolum>", File.ReadAllText(Path.Combine(m_dir, "localData.xml")));
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(sound);
            }
        }

        [Fact]
        public void AndroidContentIsReadThroughAJarFileUri()
        {
            Application.platform = RuntimePlatform.Android;
            // With the platform set to Android, the content URI points at the assets folder inside
            // the package at Application.dataPath, in jar:file form.
            Assert.Equal("jar:file://" + Application.dataPath + "!/assets/", Util.AppContentDataUri.ToString());
        }

        [Fact]
        public void TablesFillTheirRecordsAndMergeBeforeTheirFirstRow()
        {
            // The first row is the title row and the second the field names; records are keyed by
            // the id column and read by field name, Content for id 1 and Modle for id 2.
            testCsv language = new testCsv(Table("编号,内容,模块", "id,Content,Modle", "1,开始,login", "2,退出,lobby"));
            Assert.Equal("开始", language.ReturnCsvStructstrContent(1));
            Assert.Equal("lobby", language.Dict[2].strModle);

            config.csvloader table = new config.csvloader(Table("编号,名称", "ID,Name", "5,e", "6,f"));
            // After the merge, row 1, column 0 still holds the field-name row's first cell, and
            // lookups by ID reach both the merged rows (id 1) and the original ones (id 6).
            table.Merge(new config.csvloader(Table("编号,名称", "ID,Name", "1,a", "2,b")));
            Assert.Equal("ID", table[1, 0]);
            Assert.Equal("a", table.GetFiledData(1, "Name"));
            Assert.Equal("f", table.GetFiledData(6, "Name"));
        }

        [Fact]
        public void OnlineAwardCountdownRunsAgainAfterARelogin()
        {
            gameInfo info = gameInfo.getInstance();
            MinaAward award = new MinaAward { type = 1, param1 = 0 };
            try
            {
                info.handleGetAwardOk(award);
                // a login clears the user first (its award pending, it starts no countdown); then the award is taken
                typeof(gameInfo).GetMethod("clearUserInfo", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(info, null);
                info.handleGetAwardOk(award);
                // Sleeping 1.2 s lets the countdown tick, so the remaining time must have fallen
                // at least 0.5 below the configured time for type 1 while still staying above 1.
                Thread.Sleep(1200);
                Assert.InRange(info.LeftTimeToGetOnlineAward, 1f, gameConfig.GameData.onlineAwardTime[1] - 0.5f);
            }
            finally
            {
                // Aborted so the countdown thread does not outlive the test; it is null when no
                // countdown was started.
                if (info.TimeThread != null)
                    info.TimeThread.Abort();
            }
        }
    }
}
