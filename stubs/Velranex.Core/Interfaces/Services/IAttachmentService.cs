// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.
using Velranex.Core.Shared.Attachment;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// The back end's stored files.
    /// </summary>
    public interface IAttachmentService
    {
        Task<(int? attachmentId, bool isOk)> UploadFile(Stream stream, string contentType, AttachmentType attachmentType, int instanceId);

        /// <summary>
        /// The file's content and its extension, or (null, null) for an unknown id.
        /// </summary>
        Task<(Stream? stream, string? extension)> DownloadFile(int attachmentId);

        Task<bool> DeleteFile(int attachmentId);
    }
}
