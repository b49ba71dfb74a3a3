// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.
using Velranex.Core.Shared.Attachment;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// The back end's stored files, held in memory under ids it hands out.
    /// </summary>
    public class InMemoryAttachmentService : IAttachmentService
    {
        private record StoredFile(byte[] Content, string ContentType, AttachmentType Type, int InstanceId);

        private readonly Dictionary<int, StoredFile> files = new();
        private int lastId;

        public async Task<(int? attachmentId, bool isOk)> UploadFile(Stream stream, string contentType, AttachmentType attachmentType, int instanceId)
        {
            using var content = new MemoryStream();
            try
            {
                await stream.CopyToAsync(content);
            }
            catch (IOException)
            {
                // A file past the size the caller allows fails while it is read.
                return (null, false);
            }
            lock (files)
            {
                files[++lastId] = new StoredFile(content.ToArray(), contentType, attachmentType, instanceId);
                return (lastId, true);
            }
        }

        /// <summary>
        /// The extension is the content type's subtype: application/pdf gives pdf.
        /// </summary>
        public Task<(Stream? stream, string? extension)> DownloadFile(int attachmentId)
        {
            lock (files)
            {
                return Task.FromResult<(Stream?, string?)>(files.TryGetValue(attachmentId, out var file)
                    ? (new MemoryStream(file.Content), file.ContentType.Split('/').Last().Split('+', ';')[0])
                    : (null, null));
            }
        }

        public Task<bool> DeleteFile(int attachmentId)
        {
            lock (files)
            {
                return Task.FromResult(files.Remove(attachmentId));
            }
        }
    }
}
