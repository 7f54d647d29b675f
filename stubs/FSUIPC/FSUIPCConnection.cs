// Stand-in for the FSUIPC client library (the link to the flight simulator), as far as DataRecorder calls it.
// The "simulator" is the JSON file named by FSUIPC_STANDIN_FILE: raw offset values keyed "0x0560" etc., in the
// simulator's own integer units. Offsets the program writes are saved to FSUIPC_STANDIN_FILE + ".written".
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FSUIPC
{
    public class FSUIPCException : Exception
    {
        public FSUIPCException(string message) : base(message) { }
    }

    /// <summary>
    /// Every offset declared joins the one default group that Process reads and writes.
    /// </summary>
    internal interface IOffset
    {
        string Key { get; }
        bool Written { get; set; }
        object Raw { get; }
        void Load(JToken value);
    }

    public class Offset<T> : IOffset
    {
        private T value;

        public Offset(int address) : this(address, 0) { }

        public Offset(int address, int length)
        {
            this.Address = address;
            this.Length = length;
            lock (FSUIPCConnection.Offsets) FSUIPCConnection.Offsets.Add(this);
        }

        public int Address { get; }
        public int Length { get; }
        public string Key => "0x" + this.Address.ToString("X4");
        public bool Written { get; set; }
        public object Raw => this.value;

        /// <summary>
        /// A value set here goes to the simulator on the next Process.
        /// </summary>
        public T Value
        {
            get { return this.value; }
            set { this.value = value; this.Written = true; }
        }

        public void Load(JToken token)
        {
            this.value = token.ToObject<T>();
        }
    }

    public static class FSUIPCConnection
    {
        internal static readonly List<IOffset> Offsets = new List<IOffset>();
        private static readonly Dictionary<string, object> written = new Dictionary<string, object>();
        private static string file;

        public static void Open()
        {
            if (file != null) throw new FSUIPCException("The connection to FSUIPC is already open.");
            string path = Environment.GetEnvironmentVariable("FSUIPC_STANDIN_FILE");
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) throw new FSUIPCException("FSUIPC: no flight simulator is running.");
            file = path;
            written.Clear();
        }

        /// <summary>
        /// Reads the simulator afresh into every declared offset, then sends the offsets the program set.
        /// </summary>
        public static void Process()
        {
            if (file == null) throw new FSUIPCException("The connection to FSUIPC is not open.");
            JObject sim;
            try
            {
                sim = JObject.Parse(File.ReadAllText(file));
            }
            catch (Exception e) when (e is IOException || e is JsonException)
            {
                Close();
                throw new FSUIPCException("FSUIPC: the flight simulator has gone (" + e.Message + ").");
            }

            bool any = false;
            lock (Offsets)
            {
                foreach (IOffset o in Offsets)
                {
                    if (o.Written)
                    {
                        written[o.Key] = o.Raw;
                        o.Written = false;
                        any = true;
                    }
                    else if (sim.TryGetValue(o.Key, out JToken token))
                    {
                        o.Load(token);
                    }
                }
            }
            if (any) File.WriteAllText(file + ".written", JsonConvert.SerializeObject(written, Formatting.Indented));
        }

        public static void Close()
        {
            file = null;
        }
    }
}
