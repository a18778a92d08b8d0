// Stand-in for Unity's multipart form sections (UnityWebRequestModule): IMultipartFormSection,
// MultipartFormDataSection and MultipartFormFileSection, the parts that
// UnityWebRequest.SerializeFormSections writes into a multipart/form-data body.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
        string fileName { get; }
        string contentType { get; }
    }

    public class MultipartFormDataSection : IMultipartFormSection
    {
        private readonly string name;
        private readonly byte[] data;
        private readonly string content;

        internal MultipartFormDataSection(string name, string data, Encoding encoding, string contentType)
        {
            if (data == null || data.Length < 1) throw new ArgumentException("Cannot create a multipart form data section without body data");
            byte[] byteData = encoding.GetBytes(data);
            this.name = name;
            this.data = byteData;
            if (contentType != null && !contentType.Contains("encoding=")) contentType = contentType.Trim() + "; encoding=" + encoding.WebName;
            this.content = contentType;
        }

        public MultipartFormDataSection(string name, string data, string contentType) : this(name, data, Encoding.UTF8, contentType) { }

        public MultipartFormDataSection(string name, string data) : this(name, data, "text/plain") { }

        public string sectionName { get { return name; } }
        public byte[] sectionData { get { return data; } }
        public string fileName { get { return null; } }
        public string contentType { get { return content; } }
    }

    public class MultipartFormFileSection : IMultipartFormSection
    {
        private string name;
        private byte[] data;
        private string file;
        private string content;

        private void Init(string name, byte[] data, string fileName, string contentType)
        {
            this.name = name;
            this.data = data;
            this.file = fileName;
            this.content = contentType;
        }

        public MultipartFormFileSection(string name, byte[] data, string fileName, string contentType)
        {
            if (data == null || data.Length < 1) throw new ArgumentException("Cannot create a multipart form file section without body data");
            if (string.IsNullOrEmpty(fileName)) fileName = "file.dat";
            if (string.IsNullOrEmpty(contentType)) contentType = "application/octet-stream";
            Init(name, data, fileName, contentType);
        }

        public string sectionName { get { return name; } }
        public byte[] sectionData { get { return data; } }
        public string fileName { get { return file; } }
        public string contentType { get { return content; } }
    }
}
