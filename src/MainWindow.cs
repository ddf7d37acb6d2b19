/*
 * Checks each subfolder of a remote FTP "logs" folder for marker files and reports when they were
 * created, optionally uploading an amialive.txt marker where none exists. Button_Click opens two
 * Chilkat.Ftp2 sessions to the same host: ftp stays in "logs" and reads its listing by index,
 * while ftp2 steps into each listed subdirectory and back out. textBox1 gets a line for every
 * entry, and textBox2 gets only subfolders that already hold amialive.txt. The "logs" listing is
 * then filtered to *.asp files with their sizes, and both sessions are disconnected.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace SolroVia {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window {
        public MainWindow() {
            InitializeComponent();
        }

        private async void Button_Click(object sender, RoutedEventArgs e) {
            // A second session is used so that changing ftp2's directory does not disturb the
            // listing that ftp reads by index.
            Chilkat.Ftp2 ftp = new Chilkat.Ftp2();
            Chilkat.Ftp2 ftp2 = new Chilkat.Ftp2();
            


            bool success = ftp.UnlockComponent("CHILKAT_UNLOCK_CODE");
            if(success == false) {
                MessageBox.Show(ftp.LastErrorText);
                return;
            }
            ftp.Hostname = "ftp.files.example";
            ftp.Username = "FTP_USERNAME";
            ftp.Password = "FTP_PASSWORD";
            success = ftp.Connect();
            if(success == false) {
                MessageBox.Show(ftp.LastErrorText);
                return;
            }

            success = ftp2.UnlockComponent("CHILKAT_UNLOCK_CODE");
            if(success == false) {
                MessageBox.Show(ftp2.LastErrorText);
                return;
            }
            ftp2.Hostname = "ftp.files.example";
            ftp2.Username = "FTP_USERNAME";
            ftp2.Password = "FTP_PASSWORD";
            success = ftp2.Connect();
            if(success == false) {
                MessageBox.Show(ftp2.LastErrorText);
                return;
            }

            // The text boxes are cleared only after both connections succeed, so a failed connect
            // leaves the previous report visible.
            textBox1.Text = "";
            textBox2.Text = "";

            success = ftp.ChangeRemoteDir("logs");
            if(success == false) {
                ftp.Disconnect();
                MessageBox.Show(ftp.LastErrorText);
                return;
            }


           

            success = ftp2.ChangeRemoteDir("logs");
            if(success == false) {
                ftp2.Disconnect();
                MessageBox.Show(ftp2.LastErrorText);
                return;
            }

            // The user is asked once, before the loop, and the answer applies to every subfolder
            // that has no amialive.txt.
            bool sendRequest = false;
            var messageBoxResult = MessageBox.Show("Do You Want to Send an Alive Signal?", "SELLAZA Am I Alive", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if(messageBoxResult == MessageBoxResult.Yes) {
                sendRequest = true;
            }


            // An empty amialive.txt in the Documents folder is the local source for every upload,
            // and it is created only when it is absent.
            string documents = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            if(File.Exists(documents + "\\amialive.txt") == false) {
                using(StreamWriter sw = new StreamWriter(documents + "\\amialive.txt", true)) {
                    await sw.WriteAsync("");
                }
            }

            // A negative count signals a listing failure, and a count of zero skips the loop.
            int n = ftp.NumFilesAndDirs;
            if(n < 0) {
                MessageBox.Show(ftp.LastErrorText);
                return;
            }
            if(n > 0) {
                string filename;
                int i;
                for(i = 0;i <= n - 1;i++) {
                    
                    filename = ftp.GetFilename(i);
                    if(ftp.GetIsDirectory(i) == true) {
                        textBox1.Text += filename + "\r\n";

                        
                        // Folder names are relative, so this step depends on ftp2 being back in
                        // "logs" after the ".." step of the previous directory.
                        success = ftp2.ChangeRemoteDir(filename);
                        if(success == false) {
                            ftp.Disconnect();
                            ftp2.Disconnect();
                            MessageBox.Show(ftp2.LastErrorText);
                            return;
                        }




                        // Setting ListPattern filters the next NumFilesAndDirs, so when n2 > 0,
                        // index 0 is the matching marker file.
                        ftp2.ListPattern = "amialive.txt";
                        int n2 = ftp2.NumFilesAndDirs;
                        if(n2 > 0) {


                            textBox1.Text += "Request at: " + ftp2.GetCreateTime(0) + "\r\n";
                            textBox2.Text += filename + "\r\n";
                            textBox2.Text += "Request at: " + ftp2.GetCreateTime(0) + "\r\n";
                            textBox2.Text += "--\r\n";
                        } else {
                            // An upload happens only when the marker is missing and the user
                            // answered Yes, and a failed upload adds no line.
                            if(sendRequest == true) {
                                success = ftp2.PutFile(documents+"\\amialive.txt", "amialive.txt");

                                if(success == true) {
                                    textBox1.Text += "Request Sent \r\n";
                                }
                            }
                        }

                        ftp2.ListPattern = "iamalive.txt";
                        n2 = ftp2.NumFilesAndDirs;
                        if(n2 > 0) {
                            textBox1.Text += "Last Alive at: " + ftp2.GetCreateTime(0) + "\r\n";
                        }

                        // Returning to the parent folder is required before the next iteration,
                        // and if it fails, both sessions are closed and the loop stops.
                        success = ftp2.ChangeRemoteDir("..");
                        if(success == false) {
                            ftp.Disconnect();
                            ftp2.Disconnect();
                            MessageBox.Show(ftp2.LastErrorText);
                            return;
                        }

                    }
                    
                    // The separator is written for every entry, files included, so a plain file
                    // shows only as a separator line.
                    textBox1.Text += "--\r\n";
                    
                }
            }

            textBox1.Text += "-----------------------------------\r\n";

            // This filter applies to ftp's current directory, which is still "logs" because only
            // ftp2 ever changed folders.
            ftp.ListPattern = "*.asp";
            n = ftp.NumFilesAndDirs;
            if(n < 0) {
                MessageBox.Show(ftp.LastErrorText);
                return;
            }
            if(n > 0) {
                
                int i;
                for(i = 0;i <= n - 1;i++) {
                    textBox1.Text += ftp.GetFilename(i) + "\r\n";
                    textBox1.Text += ftp.GetSize(i) + "\r\n";
                    textBox1.Text += "--\r\n";
                }
            }




            ftp.Disconnect();
            ftp2.Disconnect(); 
        }
    }
}
