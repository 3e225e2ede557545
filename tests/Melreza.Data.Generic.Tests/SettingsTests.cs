/*
 * Tests that edit the running host's configuration file to check two paths. In debug mode plug-in
 * assemblies are taken from an upload folder and pipeline runs are logged to a file. A missing
 * generic section must raise the library's exception. WithSettings restores both the file and the
 * cached section whatever the body does.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Melreza.Data.Generic.Configuration;
using Melreza.Data.Generic.Pipeline;
using Xunit;

namespace Melreza.Data.Generic.Tests
{
    /// <summary>The settings the method and pipeline jobs read from src/App.config.</summary>
    public class SettingsTests : IClassFixture<Database>
    {
        private const string Section = Database.Section;

        /// <summary>Runs the body with the host's config file edited, then puts the file back.</summary>
        private static void WithSettings(Func<string, string> p_o_edit, Action p_o_body)
        {
            // Edits work on the file's plain text. Replace changes nothing if the exact attribute
            // text is missing, so a reworded App.config leaves the setting as it was.
            string s_path = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
            string s_original = File.ReadAllText(s_path);
            try
            {
                File.WriteAllText(s_path, p_o_edit(s_original));
                // Drops the cached section so the next read sees the edited file. It is repeated
                // after restoring for the same reason.
                ConfigurationManager.RefreshSection("melreza/generic");
                p_o_body();
            }
            finally
            {
                File.WriteAllText(s_path, s_original);
                ConfigurationManager.RefreshSection("melreza/generic");
            }
        }

        [Fact]
        public void InDebugPluginsAreReadFromTheUploadFolderAndThePipelineLogs()
        {
            // A fresh folder per run avoids a clash with earlier copies, since File.Copy will not
            // overwrite an existing file.
            string s_upload = Path.Combine(Path.GetTempPath(), "melreza-upload", Guid.NewGuid().ToString("N"));
            string s_logs = Path.Combine(s_upload, "logs");
            foreach (string s_folder in new[] { "Methods", "PipelinesComponents", "logs" })
            {
                Directory.CreateDirectory(Path.Combine(s_upload, s_folder));
                if (s_folder != "logs")
                    File.Copy(typeof(RecordingMethod).Assembly.Location, Path.Combine(s_upload, s_folder, "DebugPlugins.dll"));
            }
            GenericMethod o_method = MethodTests.Method("Record", "DebugPlugins", typeof(RecordingMethod).FullName);
            GenericType o_type = Model.Type("MEMO");
            o_type.AddPipeline(PipelineTests.Pipeline("TRACE", "DebugPlugins", typeof(ObjectStep).FullName).Oid);
            o_type.Save();
            GenericObject o_memo = Model.Object(o_type, "MEMO-1");

            WithSettings(s => s.Replace("enabledPipelineDebug=\"false\"", "enabledPipelineDebug=\"true\"")
                               .Replace("path=\"upload\"", "path=\"" + s_upload + "\"")
                               .Replace("filePath=\"logs\"", "filePath=\"" + s_logs + "\""), () =>
            {
                Dictionary<string, object> o_parameters = new Dictionary<string, object>();
                o_method.ExecuteMethod(o_parameters);
                // Expects an empty assembly location, which the test takes to mean RecordingMethod
                // ran from the loaded copy and not from the test assembly on disk.
                Assert.Equal(string.Empty, o_parameters["ran"]);

                Assert.True(GenericPipeline.ExecutePipelineGeneric(o_memo, "TRACE"));
                // The log file is named after the pipeline, and the line checked is the one
                // ObjectStep.Visit writes.
                Assert.Contains("ObjectStep MEMO-1", File.ReadAllText(Path.Combine(s_logs, "TRACE.log")));
            });
        }

        [Fact]
        public void MissingSectionRaisesTheLibrarysException()
        {
            WithSettings(s => s.Replace("<section name=\"generic\"", "<section name=\"other\"").Replace("<generic>", "<other>").Replace("</generic>", "</other>"), () =>
            {
                // Assert.Throws requires exactly System.Exception, not a subtype.
                Exception o_error = Assert.Throws<Exception>(() => MelrezaGenericConfiguration.GetConfiguration());
                Assert.Contains("generic", o_error.Message);
            });
        }
    }
}
