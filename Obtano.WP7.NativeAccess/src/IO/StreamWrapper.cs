using System.IO;

namespace Obtano.WP7.NativeAccess.IO
{
    /// <summary>
    /// A stream over the staging copy of a file; when it is closed the copy is written back to
    /// the target path through the native layer.
    /// </summary>
    public class StreamWrapper : Stream
    {
        private readonly Stream stream;
        private readonly string target;
        private readonly string staging;
        private bool closed;

        public StreamWrapper(Stream stream, string target, string staging)
        {
            this.stream = stream;
            this.target = target;
            this.staging = staging;
        }

        public override bool CanRead { get { return stream.CanRead; } }
        public override bool CanSeek { get { return stream.CanSeek; } }
        public override bool CanWrite { get { return stream.CanWrite; } }
        public override long Length { get { return stream.Length; } }

        public override long Position
        {
            get { return stream.Position; }
            set { stream.Position = value; }
        }

        public override void Flush()
        {
            stream.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return stream.Read(buffer, offset, count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return stream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            stream.SetLength(value);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            stream.Write(buffer, offset, count);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !closed)
            {
                closed = true;
                stream.Dispose();
                ComWrapper.AllDevices.COM_NativeIO.File.Copy(staging, target, false);
            }
            base.Dispose(disposing);
        }
    }
}
