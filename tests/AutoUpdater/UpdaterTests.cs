/*
 * Checks the updater end to end. It builds a folder holding a copy of the updater, an old
 * version.txt and a start script, then serves a zip on a free loopback port. It runs the updater
 * under mono with the script name and the zip's URL. Afterwards it checks that the zip's files
 * overwrote or joined the folder's files, that no Updated.zip is left behind, and that the script
 * ran.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Tests.AutoUpdater
{
    public class UpdaterTests
    {
        [Fact]
        public void DownloadsExtractsIntoTheApplicationFolderAndStartsTheProgram()
        {
            string folder = Path.Combine(Path.GetTempPath(), "upd-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(typeof(global::AutoUpdater.FRMAutoUpdater).Assembly.Location, Path.Combine(folder, "AutoUpdater.exe"));
            File.WriteAllText(Path.Combine(folder, "version.txt"), "version 1");
            // The script writes started.txt beside itself through dirname of $0, so the check
            // works whatever directory it is launched from.
            File.WriteAllText(Path.Combine(folder, "run.sh"), "#!/bin/sh\necho started > \"$(dirname \"$0\")/started.txt\"\n");
            // The script can only be run once it has the execute bit.
            Process.Start("chmod", "+x " + Path.Combine(folder, "run.sh")).WaitForExit();

            byte[] zip;
            using (var memory = new MemoryStream())
            {
                using (var archive = new ZipArchive(memory, ZipArchiveMode.Create))
                {
                    using (var writer = new StreamWriter(archive.CreateEntry("version.txt").Open()))
                        writer.Write("version 2");
                    // A name ending in a slash adds a directory entry, so extraction must cope
                    // with the folder entry that comes before the file inside it.
                    archive.CreateEntry("plugins/");
                    using (var writer = new StreamWriter(archive.CreateEntry("plugins/tool.cfg").Open()))
                        writer.Write("tool");
                }
                // ZipArchive writes its central directory only when disposed, so the bytes are
                // taken after the inner using block ends.
                zip = memory.ToArray();
            }

            // Binding port 0 lets the system pick a free port. The probe is then stopped so that
            // HttpListener, which needs a fixed port in its prefix, can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // Serves exactly one request. It runs as a background thread so that it cannot keep
            // the test process alive if no request arrives.
            new Thread(() =>
            {
                var context = listener.GetContext();
                context.Response.ContentLength64 = zip.Length;
                context.Response.OutputStream.Write(zip, 0, zip.Length);
                context.Response.Close();
            }) { IsBackground = true }.Start();

            // WorkingDirectory makes the relative AutoUpdater.exe and run.sh resolve inside the
            // prepared folder.
            using (var updater = Process.Start(new ProcessStartInfo("mono", "AutoUpdater.exe run.sh http://127.0.0.1:" + port + "/update.zip") { WorkingDirectory = folder, UseShellExecute = false }))
                Assert.True(updater.WaitForExit(60000));
            listener.Stop();

            string started = Path.Combine(folder, "started.txt");
            // The script is started by the updater and may finish after the updater exits, so this
            // polls for up to 50 × 100 ms, about five seconds.
            for (int i = 0; i < 50 && !File.Exists(started); i++)
                Thread.Sleep(100);
            Assert.Equal("version 2", File.ReadAllText(Path.Combine(folder, "version.txt")));
            Assert.Equal("tool", File.ReadAllText(Path.Combine(folder, "plugins", "tool.cfg")));
            Assert.False(File.Exists(Path.Combine(folder, "Updated.zip")));
            Assert.True(File.Exists(started));
            Directory.Delete(folder, true);
        }
    }
}
