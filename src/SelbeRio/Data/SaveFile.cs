using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SimpleJSON;

namespace SelbeRio.Data
{
    /// <summary>
    /// A JSON object kept in MyDocuments/folderName/fileName. With saveToDisk false it lives in memory only;
    /// an encrypted file holds the JSON text through Crypto, otherwise the plain JSON text.
    /// </summary>
    public class SaveFile
    {
        private readonly string path;
        private readonly bool saveToDisk;
        private readonly Crypto crypto;
        private readonly JSONClass data;

        /// <summary>
        /// True when there was no file to start from.
        /// </summary>
        public bool IsNewSaveFile { get; private set; }

        public SaveFile(string folderName, string fileName, bool saveToDisk, bool encrypted = true)
        {
            this.saveToDisk = saveToDisk;
            crypto = encrypted ? new Crypto() : null;
            if (saveToDisk)
            {
                // Create makes the documents folder when missing, so the path is the same one others build later.
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create), folderName, fileName);
                data = Read();
            }
            IsNewSaveFile = data == null;
            if (data == null)
            {
                data = new JSONClass();
            }
        }

        private JSONClass Read()
        {
            if (!File.Exists(path))
            {
                return null;
            }
            string text = File.ReadAllText(path);
            return JSONNode.Parse(crypto != null ? crypto.DRMDecrypt(text) : text) as JSONClass;
        }

        public JSONNode this[string key]
        {
            get { return data[key]; }
            set { data[key] = value; }
        }

        /// <summary>
        /// The keys stored in the file.
        /// </summary>
        public IEnumerable<string> Flags
        {
            get
            {
                foreach (KeyValuePair<string, JSONNode> pair in data)
                {
                    yield return pair.Key;
                }
            }
        }

        public bool HasFlag(string key)
        {
            return Flags.Contains(key);
        }

        /// <summary>
        /// Writes the file when it is kept on disk.
        /// </summary>
        public void Flush()
        {
            if (!saveToDisk)
            {
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string text = data.ToString();
            File.WriteAllText(path, crypto != null ? crypto.DRMEncrypt(text) : text);
        }
    }
}
