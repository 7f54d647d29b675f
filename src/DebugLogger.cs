/*
 * Writes timestamped, category-tagged lines to debug.log inside a directory and trims that file
 * when it grows too large. The constructor creates the directory and runs Archive once. After
 * that, Line appends one entry per call, and ReadCurrentLogFile returns the whole file as text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VELBELIX
{
    public class DebugLogger
    {
        /// <summary>
        /// Holds the directory path, not the file path; the log file name is joined onto it.
        /// </summary>
        private string logfile;
        private const int keepLines = 50;
        private const string DEBUG_FILE_NAME = "debug.log";
        private const string DEBUG_OLD_NAME = "debug_%s.log";

        public const string TYPE_WEB = "W";
        public const string TYPE_APP = "A";
        public const string TYPE_FLIGHT = "F";
        public const string TYPE_EXCEPTION = "E";

        private const string SEPERATOR = " ";

        public bool recordFlightDataEmits = false;
        public int maxFileSize = 1000000;   //Bytes
        public string flightRecorderId = "";

        public DebugLogger(string path)
        {
            logfile = path;
            InitLogger();
        }

        public DebugLogger(string path, int maxFileSize)
        {
            logfile = path;
            this.maxFileSize = maxFileSize;
            InitLogger();
        }

        private void InitLogger()
        {
            if (!System.IO.Directory.Exists(logfile))
            {
                System.IO.Directory.CreateDirectory(logfile);
            }
            Archive();
        }
        public void Line(string type, string line)
        {
            var dt = DateTime.UtcNow;
            try {
                // Opens the file in append mode and closes it on every call. Any write failure is
                // swallowed and that entry is lost.
                System.IO.StreamWriter file = new System.IO.StreamWriter(System.IO.Path.Combine(logfile, DEBUG_FILE_NAME), true);
                file.WriteLine("[" + dt.ToString() + "][" + type + "] " + line);
                file.Close();
            } catch(Exception){}
        }

        public string ReadCurrentLogFile()
        {
            try
            {
                string output;
                // FileShare.ReadWrite lets the read succeed while another stream holds the file
                // open for writing. Errors come back as the returned text, not as exceptions.
                using (FileStream fs = new FileStream(System.IO.Path.Combine(logfile, DEBUG_FILE_NAME), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (StreamReader reader = new StreamReader(fs))
                {
                    output = reader.ReadToEnd();
                }
                return output;
            }catch(Exception err)
            {
                return "Could not read the contents of the log file: " + err.Message;
            }
        }
        public void Archive()
        {
            try
            {
                var fileInfo = new FileInfo(System.IO.Path.Combine(logfile, DEBUG_FILE_NAME));
                // When debug.log does not exist, reading Length throws, so the catch records that
                // through Line, which creates the file.
                if (fileInfo.Length > maxFileSize)
                {
                    string[] file = System.IO.File.ReadAllLines(System.IO.Path.Combine(logfile, DEBUG_FILE_NAME));
                    List<string> lines = file.ToList();
                    // Example: 2000 lines keeps the last 50. With fewer than 50 lines, toRemove is
                    // negative and Skip keeps every line.
                    int toRemove = lines.Count - keepLines;
                    List<string> output = lines.Skip(toRemove).ToList();

                    System.IO.File.WriteAllLines(System.IO.Path.Combine(logfile, DEBUG_FILE_NAME), output);
                    // The full pre-trim contents go to debug-yyMMdd-HHmm.log, named from local
                    // time, so a second archive in the same minute overwrites it.
                    System.IO.File.WriteAllLines(System.IO.Path.Combine(logfile, DEBUG_FILE_NAME.Replace(".log", "")) + "-" + DateTime.Now.ToString("yyMMdd-HHmm") + ".log", file);
                }
            }
            catch(Exception err)
            {
                Line(TYPE_APP, "Could not archive log file!");
                Line(TYPE_EXCEPTION, err.Message);
            }
        }
    }
}
