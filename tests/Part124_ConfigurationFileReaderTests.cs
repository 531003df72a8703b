/*
 * Reads appSettings through ConfigurationFileReader. It reads once from the running test
 * assembly's configuration, by the lookup method and the AppSettings indexer, and once from a
 * reader built from a file name. There an unknown key throws ApplicationException with the key in
 * square brackets.
 */
using System;
using System.Reflection;
using PritaNor.Blaise.Shared.AssemblyConfiguration;
using Xunit;

namespace PritaNor.Blaise.Tests.Shared.AssemblyConfiguration
{
    public class ConfigurationFileReaderTests
    {
        [Fact]
        public void ReadsAppSettingsOfTheRunningApplication()
        {
            IConfigurationFileReader reader = new ConfigurationFileReader(Assembly.GetExecutingAssembly());

            Assert.Equal("ServerManager.db", reader.GetAppSettingsValue("ServerManagerDatabase"));
            Assert.Equal("BlaiseTests/Deploy", reader.AppSettings["deployfolder"]);
        }

        [Fact]
        public void MissingSettingThrows()
        {
            var reader = new ConfigurationFileReader("RuntimeConfiguration.db");

            var e = Assert.Throws<ApplicationException>(() => reader.GetAppSettingsValue("NoSuchSetting"));
            Assert.Contains("[NoSuchSetting]", e.Message);
        }
    }
}
