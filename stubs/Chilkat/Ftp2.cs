// Stands in for the Chilkat FTP component (Chilkat.Ftp2), which no package registry serves.
// It holds only the members that src/MainWindow.cs calls and hands the FTP work on to FluentFTP.
// Its licence check, UnlockComponent, always refuses: a licensed Chilkat package takes its place.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using FluentFTP;

namespace Chilkat {
    /// <summary>
    /// Passes each FTP call to a FluentFTP client and turns any thrown error into a false result,
    /// with its message kept in LastErrorText. Reading NumFilesAndDirs fetches the listing that the
    /// index getters read, filtered by ListPattern's * and ? wildcards. GetCreateTime gives each
    /// entry's modified time.
    /// </summary>
    public class Ftp2 {
        private FtpClient client;
        private FtpListItem[] listing = new FtpListItem[0];

        public string Hostname { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string ListPattern { get; set; } = "*";
        public string LastErrorText { get; private set; } = "";

        public bool UnlockComponent(string unlockCode) {
            LastErrorText = "Chilkat component not licensed: this stand-in has no licence.";
            return false;
        }

        public bool Connect() {
            return Try(() => {
                client = new FtpClient(Hostname, Username, Password, 21);
                client.Config.SanitizeTraversal = false;
                client.Connect();
            });
        }

        public bool Disconnect() {
            return Try(() => client.Disconnect());
        }

        public bool ChangeRemoteDir(string dir) {
            return Try(() => client.SetWorkingDirectory(dir));
        }

        public int NumFilesAndDirs {
            get {
                Regex pattern = new Regex("^" + Regex.Escape(ListPattern).Replace("\\*", ".*").Replace("\\?", ".") + "$");
                if(Try(() => listing = client.GetListing().Where(item => pattern.IsMatch(item.Name)).ToArray()) == false) {
                    return -1;
                }
                return listing.Length;
            }
        }

        public string GetFilename(int index) {
            return listing[index].Name;
        }

        public bool GetIsDirectory(int index) {
            return listing[index].Type == FtpObjectType.Directory;
        }

        public long GetSize(int index) {
            return listing[index].Size;
        }

        public DateTime GetCreateTime(int index) {
            return listing[index].Modified;
        }

        public bool PutFile(string localPath, string remoteFilename) {
            return Try(() => {
                if(client.UploadFile(localPath, remoteFilename) == FtpStatus.Failed) {
                    throw new Exception("Upload of " + localPath + " failed.");
                }
            });
        }

        private bool Try(Action action) {
            try {
                action();
                return true;
            } catch(Exception ex) {
                LastErrorText = ex.Message;
                return false;
            }
        }
    }
}
