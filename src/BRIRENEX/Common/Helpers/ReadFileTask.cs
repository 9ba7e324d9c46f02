using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;

namespace BRIRENEX.Common.Helpers
{
    /// <summary>
    /// Reads up to maxBytes of a file as UTF-8 text, one chunk per frame, hands the text to the
    /// callback and removes itself. A missing file gives an empty text.
    /// </summary>
    public class ReadFileTask : MonoBehaviour
    {
        private const int ChunkSizeBytes = 4096;

        private string _filePath;
        private int _maxBytes;
        private IReadFileCallback _callback;

        public void Initialize(string filePath, int maxBytes, IReadFileCallback callback)
        {
            _filePath = filePath;
            _maxBytes = maxBytes;
            _callback = callback;
        }

        public void Execute()
        {
            StartCoroutine(ReadFile());
        }

        private IEnumerator ReadFile()
        {
            var data = new MemoryStream();
            if (File.Exists(_filePath))
            {
                using (var stream = new FileStream(_filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    var chunk = new byte[ChunkSizeBytes];
                    int bytesRead;
                    while (data.Length < _maxBytes
                           && (bytesRead = stream.Read(chunk, 0, (int)Math.Min(chunk.Length, _maxBytes - data.Length))) > 0)
                    {
                        data.Write(chunk, 0, bytesRead);
                        yield return null;
                    }
                }
            }

            // Decoded once at the end, so a character split between two chunks stays whole.
            _callback.OnReadCompleted(Encoding.UTF8.GetString(data.ToArray()));
            Destroy(this);
        }
    }
}
